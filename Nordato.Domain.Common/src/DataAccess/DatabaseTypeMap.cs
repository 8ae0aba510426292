/*
 * Translates CLR types into System.Data.DbType values, so that parameters get an explicit database
 * type. The lookup table is static and built on the first call to GetDbTypeFor. Every later call
 * reads that same dictionary.
 */
namespace Nordato.Domain.Common.DataAccess
{
    using System;
    using System.Collections.Generic;
    using System.Data;

    internal class DatabaseTypeMap
    {
        /// <summary>
        /// Serializes construction of the map on first use.
        /// </summary>
        private static readonly object DbTypeMapLock = new object();        

        /// <summary>
        /// Stays null until the first GetDbTypeFor call fills it. After that it is only read.
        /// </summary>
        private static Dictionary<Type, DbType> DbTypeMap
        {
            get; set;        
        }

        /// <summary>
        /// The constructor is protected and every member is static, so instances serve no purpose.
        /// </summary>
        protected DatabaseTypeMap() {}

        internal static DbType GetDbTypeFor(Type type)
        {
            // This test runs outside the lock. Each build produces identical contents, so any
            // caller's lookup gives the same answer whichever assignment it sees.
            if (DbTypeMap == null)
            {
                lock (DbTypeMapLock)
                {
                    // The capacity of 34 equals the number of entries below. char maps to
                    // StringFixedLength, string maps to String, and byte[] maps to Binary.
                    DbTypeMap = new Dictionary<Type, DbType>(34)
                    {
                        [typeof(byte)] = DbType.Byte,
                        [typeof(byte?)] = DbType.Byte,
                        [typeof(byte[])] = DbType.Binary,
                        [typeof(sbyte)] = DbType.SByte,
                        [typeof(sbyte?)] = DbType.SByte,
                        [typeof(short)] = DbType.Int16,
                        [typeof(short?)] = DbType.Int16,
                        [typeof(ushort)] = DbType.UInt16,
                        [typeof(ushort?)] = DbType.UInt16,
                        [typeof(int)] = DbType.Int32,
                        [typeof(int?)] = DbType.Int32,
                        [typeof(uint)] = DbType.UInt32,
                        [typeof(uint?)] = DbType.UInt32,
                        [typeof(long)] = DbType.Int64,
                        [typeof(long?)] = DbType.Int64,
                        [typeof(ulong)] = DbType.UInt64,
                        [typeof(ulong?)] = DbType.UInt64,
                        [typeof(float)] = DbType.Single,
                        [typeof(float?)] = DbType.Single,
                        [typeof(double)] = DbType.Double,
                        [typeof(double?)] = DbType.Double,
                        [typeof(decimal)] = DbType.Decimal,
                        [typeof(decimal?)] = DbType.Decimal,
                        [typeof(bool)] = DbType.Boolean,
                        [typeof(bool?)] = DbType.Boolean,
                        [typeof(string)] = DbType.String,
                        [typeof(char)] = DbType.StringFixedLength,
                        [typeof(char?)] = DbType.StringFixedLength,
                        [typeof(Guid)] = DbType.Guid,
                        [typeof(Guid?)] = DbType.Guid,
                        [typeof(DateTime)] = DbType.DateTime,
                        [typeof(DateTime?)] = DbType.DateTime,
                        [typeof(DateTimeOffset)] = DbType.DateTimeOffset,
                        [typeof(DateTimeOffset?)] = DbType.DateTimeOffset
                    };
                }
            }

            // An unlisted type, such as an enum or TimeSpan, throws KeyNotFoundException from the
            // indexer. The nullable keys only match when a caller passes typeof(int?) and the like
            // itself, because GetType on a boxed nullable returns the underlying type.
            return DbTypeMap[type];
        }
    }
}
