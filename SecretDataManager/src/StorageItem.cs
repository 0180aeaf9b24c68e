/*
 * Wraps a storage path string so it can be compared and displayed. Equality, == and the hash all
 * use the stored string exactly as given, while ToString shows it converted to an absolute path
 * through the caller's globals.
 */
using System;
namespace SecretDataManager
{
    class StorageItem : IEquatable<StorageItem>
    {
        SecretDataManagerForm caller;
        private String storage;

        public StorageItem(SecretDataManagerForm _caller, String _storage)
        {
            storage = _storage;
            caller = _caller;
        }

        public String GetPureStorage()
        {
            return storage;
        }

        public override String ToString()
        {
            return caller.globalVars.iou.TransToAbsFilePath(storage);
        }

        public bool Equals(StorageItem other)
        {
            if (ReferenceEquals(other, null))
            {
                return false;
            }
            // The stored string must not be null, here or in GetHashCode. The comparison is
            // ordinal and case-sensitive.
            return storage.Equals(other.storage);
        }

        public override bool Equals(object obj)
        {
            if (obj == null)
            {
                // For null this falls back to object.Equals, which returns false.
                return base.Equals(obj);
            }

            return obj is StorageItem ? Equals(obj as StorageItem) : false;
        }

        public override int GetHashCode()
        {
            return storage.GetHashCode();
        }

        public static bool operator ==(StorageItem a, StorageItem b)
        {
            if (ReferenceEquals(a, null))
            {
                // Two null references count as equal; a null and a non-null do not.
                return ReferenceEquals(b, null);
            }
            return a.Equals(b);
        }

        public static bool operator !=(StorageItem a, StorageItem b)
        {
            return !(a == b);
        }
    }
}
