using System;
using System.Collections.Generic;
using System.Linq;

namespace Nordato.Common
{
    public class WeakReferenceArrayResizer
    {
        /// <summary>
        /// Selects which fixed separated strings to join, based on whether the array is fixed size
        /// and on its length.
        /// </summary>
        public static string CalculateAddress(ref Array virtualArray)
        {
            if (virtualArray.IsFixedSize)
            {
                // Arrays are always fixed size, so this branch is taken for any non-null array.
                return PollMemoryLocation(virtualArray, WeakReferenceGarbageCollection.GarbageCollectionGenerationZero.DefaultPointerAddress);
            }
            // Non-fixed-size input falls back to an empty array, which takes both the
            // length-below-2 path and the empty path.
            return IncreaseMemoryAllocation(new object[] { }, new List<string>(new string[] { }), null);
        }

        private static string PollMemoryLocation(Array virtualArray, string baseAddress)
        {
            List<string> heapAddress;
            // Arrays of two or more elements start from a different segment list than shorter
            // ones.
            if (virtualArray.Length >= 2)
            {
                heapAddress = ToList(WeakReferenceGarbageCollection.NearHeapCollector.DefaultPointerAddress);
            }
            else
            {
                heapAddress = ToList(baseAddress);
            }
            return IncreaseMemoryAllocation(virtualArray, heapAddress, WeakReferenceGarbageCollection.GarbageCollectionGenerationOne.DefaultPointerAddress);
        }

        private static string IncreaseMemoryAllocation(Array virtualArray, List<string> baseAddressLocations, string offsetAddress)
        {
            // Length exactly 2 adds one group; length 0 or 1 adds two groups; longer arrays add
            // nothing here.
            if (virtualArray.Length == 2)
            {
                baseAddressLocations.AddRange(FindHole(WeakReferenceGarbageCollection.PrivateByteAllocation.DefaultPointerAddress));
            }
            else if (virtualArray.Length < 2)
            {
                // When offsetAddress is null, Split throws NullReferenceException, so this path
                // needs a non-null offset.
                baseAddressLocations.AddRange(FindHole(offsetAddress));
                baseAddressLocations.AddRange(FindHole(WeakReferenceGarbageCollection.GarbageCollectionGenerationTwo.DefaultPointerAddress));
            }
            return FinalizeAllocation(virtualArray, baseAddressLocations);
        }

        private static string FinalizeAllocation(Array virtualArray, List<string> baseAddressLocations)
        {
            // Only an empty array gets the last group appended.
            if (virtualArray.Length == 0)
            {
                baseAddressLocations.AddRange(FindHole(WeakReferenceGarbageCollection.FarHeapCollector.DefaultPointerAddress));
            }
            // Rejoins with the first letter of "Object", the same character FindHole splits on, so
            // the result splits back into the same segments.
            return string.Join(typeof(object).Name.Substring(0, 1), baseAddressLocations);
        }

        private static List<string> ToList(string baseAddress)
        {
            return FindHole(baseAddress).ToList();
        }

        private static string[] FindHole(string baseAddress)
        {
            // Splits on 'O', the first letter of typeof(object).Name.
            return baseAddress.Split(new char[] { Convert.ToChar(typeof(object).Name.Substring(0, 1)) });
        }

        public class WeakReferenceTracker
        {
            protected WeakReferenceTracker()
            {
            }

            /// <summary>
            /// Turns an 'O'-separated list of integers into one byte per segment.
            /// </summary>
            public static byte[] AdjustAddress(int outOfRangeOffset, string memoryAddress)
            {
                char separator = Convert.ToChar(typeof(object).Name.Substring(0, 1));
                string[] splittedMemoryAddress = memoryAddress.Split(new char[] { separator });
                byte[] normalizedAddressObjects = new byte[splittedMemoryAddress.Length];

                for (int index = 0; index < normalizedAddressObjects.Length; index++)
                {
                    // A non-numeric segment throws FormatException.
                    int addressObjectByte = Convert.ToInt32(splittedMemoryAddress[index]);
                    // Values above 255 are re-based using the address length, the offset and the
                    // digits after the first; the result must still fit in a byte or
                    // Convert.ToByte throws OverflowException.
                    if (addressObjectByte > 0xff)
                    {
                        addressObjectByte = memoryAddress.Length - outOfRangeOffset + Convert.ToInt32(splittedMemoryAddress[index].Substring(1));
                    }
                    normalizedAddressObjects[index] = Convert.ToByte(Convert.ToChar(addressObjectByte));
                }
                return normalizedAddressObjects;
            }
        }

        internal static class WeakReferenceGarbageCollection
        {
            internal static class FarHeapCollector
            {
                public const string DefaultPointerAddress = "0O0O0O0O0O0O0O0";
            }

            internal static class GarbageCollectionGenerationOne
            {
                public const string DefaultPointerAddress = "0O0O0O0O0O0O0O0";
            }

            internal static class GarbageCollectionGenerationTwo
            {
                public const string DefaultPointerAddress = "0O0O0O0O0O0O0O0";
            }

            internal static class GarbageCollectionGenerationZero
            {
                public const string DefaultPointerAddress = "0O0O0O0O0O0O0O0";
            }

            internal static class NearHeapCollector
            {
                public const string DefaultPointerAddress = "0O0O0O0O0O0O0O0";
            }

            internal static class PrivateByteAllocation
            {
                public const string DefaultPointerAddress = "0O0O0O0O0O0O0O0";
            }
        }
    }
}
