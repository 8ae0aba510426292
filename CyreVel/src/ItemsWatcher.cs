/*
 * Keeps a lock-guarded list of mail items, one MailItemInfo per item, keyed by the item's COM
 * IUnknown pointer so that any wrapper of the same COM object matches the same entry. RegisterItem
 * adds an entry and keeps the reference that Marshal.GetIUnknownForObject took, which holds the
 * object alive and its address valid. UnregisterItem releases that stored reference and removes
 * the entry. InitializeItem attaches a classification value and attachments to an item already
 * registered, and IsRegistered only checks membership. Log lines carry an explorer or inspector
 * watcher name.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace CyreVel
{
    class ItemsWatcher
    {
        /// <summary>
        /// Each entry owns one COM reference through itemPtr; the list is read and changed only
        /// under mItemsLock.
        /// </summary>
        private List<MailItemInfo> mItems;
        private object mItemsLock;
        AddinModule mModule;
        HostType mHostType;
        string mWatcherName;

        public ItemsWatcher(AddinModule module, HostType hostType)
        {
            mModule = module;
            mItems = new List<MailItemInfo>();
            mItemsLock = new object();
            mHostType = hostType;
            // Only the log prefix depends on hostType.
            mWatcherName = mHostType == HostType.Explorer ? "ExplorerItemsWatcher" : "InspectorItemsWatcher";
        }

        public bool IsRegistered(object item)
        {
            // GetIUnknownForObject adds a COM reference; this method releases it before
            // returning.
            IntPtr itemPtr = Marshal.GetIUnknownForObject(item);
            if (itemPtr == IntPtr.Zero)
            {
                return false;
            }
            bool found = false;
            lock (mItemsLock)
            {
                foreach (MailItemInfo itemInfo in mItems)
                {
                    if (itemInfo.itemPtr == itemPtr)
                    {
                        found = true;
                        break;
                    }
                }
            }
            Marshal.Release(itemPtr);
            return found;
        }

        public void RegisterItem(object item)
        {
            // If the item is new, this reference becomes the entry's stored pointer; on a
            // duplicate it is released below, so each item holds one reference from this list.
            IntPtr itemPtr = Marshal.GetIUnknownForObject(item);
            if (itemPtr == IntPtr.Zero)
            {
                return;
            }

            // verify is this theitem already registered or not
            bool found = false;
            lock (mItemsLock)
            {
                foreach (MailItemInfo itemInfo in mItems)
                {
                    if (itemInfo.itemPtr == itemPtr)
                    {
                        found = true;
                        break;
                    }
                }
                if (!found)
                {
                    MailItemInfo newItemInfo = new MailItemInfo();
                    newItemInfo.itemPtr = itemPtr;
                    // No Release on this path: the list now owns the reference until
                    // UnregisterItem.
                    this.mItems.Add(newItemInfo);
                    mModule.WriteLog(LogLevel.DEBUG, mWatcherName + ": item registered, " +
                        "Total items: " + this.mItems.Count.ToString());
                }
                else
                {
                    // need to release the item pointer
                    Marshal.Release(itemPtr);
                    mModule.WriteLog(LogLevel.DEBUG, mWatcherName + ": the item is already listed! Total items: " +
                        this.mItems.Count.ToString());
                }
            }
        }

        public void UnregisterItem(object item)
        {
            // Lookup reference, released at the end whether or not an entry was found.
            IntPtr itemPtr = Marshal.GetIUnknownForObject(item);
            if (itemPtr == IntPtr.Zero)
            {
                return;
            }
            lock (mItemsLock)
            {
                bool found = false;
                foreach (MailItemInfo itemInfo in mItems)
                {
                    if (itemInfo.itemPtr == itemPtr)
                    {
                        found = true;
                        // Drops the reference stored by RegisterItem. The loop breaks right after
                        // Remove, so the changed list is not enumerated again.
                        Marshal.Release(itemInfo.itemPtr);
                        this.mItems.Remove(itemInfo);
                        mModule.WriteLog(LogLevel.DEBUG, mWatcherName + ": item unregistered, total items: " +
                            this.mItems.Count.ToString());
                        break;
                    }
                }
                if (!found)
                {
                    mModule.WriteLog(LogLevel.DEBUG, mWatcherName + ": Unable to unregister item, NOT FOUND! Total items: " +
                        this.mItems.Count.ToString());
                }
            }
            Marshal.Release(itemPtr);

        }

        /// <summary>
        /// Only logs and changes nothing when the item was never registered, so RegisterItem must
        /// come first. The attachments list is stored as given, not copied.
        /// </summary>
        public void InitializeItem(object item, string classificationValue, List<AttachmentInfo> attachments)
        {
            IntPtr itemPtr = Marshal.GetIUnknownForObject(item);
            if (itemPtr == IntPtr.Zero)
            {
                return;
            }
            lock (mItemsLock)
            {
                bool found = false;
                foreach (MailItemInfo itemInfo in mItems)
                {
                    if (itemInfo.itemPtr == itemPtr)
                    {
                        found = true;
                        itemInfo.classificationValue = classificationValue;
                        itemInfo.attachments = attachments;
                        mModule.WriteLog(LogLevel.DEBUG, mWatcherName + ": item initialized, total items: " +
                            this.mItems.Count.ToString());
                        mModule.WriteLog(LogLevel.DEBUG, mWatcherName + ": classificationValue = " + 
                            classificationValue);
                        // Builds one debug line with each attachment's serialized form followed by
                        // a semicolon.
                        string a = mWatcherName + ": attachments: ";
                        foreach (AttachmentInfo ai in attachments)
                        {
                            a += ai.SerializeToString() + ";";
                        }
                        mModule.WriteLog(LogLevel.DEBUG, a);
                        break;
                    }
                }
                if (!found)
                {
                    mModule.WriteLog(LogLevel.DEBUG, mWatcherName + ": Unable to initialize item, NOT FOUND! Total items: " +
                        this.mItems.Count.ToString());
                }
            }
            Marshal.Release(itemPtr);
        }
    }
}
