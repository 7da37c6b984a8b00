using System;

namespace Melnotro.Comments.Contracts.Model
{
    /// <summary>
    /// Key for a user who may be known by a global ID, a tenant ID or an email address.
    /// </summary>
    public struct UserIDKey
    {
        /// <summary>
        /// Fills all three fields with one value, so the key matches on whichever field the other
        /// key shares.
        /// </summary>
        public UserIDKey(string singleValue)
            : this(singleValue, singleValue, singleValue)
        {
        }

        public UserIDKey(string globalUserID, string tennantUserID, string emailAddress)
        {
            GlobalUserID = globalUserID;
            TennantUserID = tennantUserID;
            EmailAddress = emailAddress;
        }

        public string GlobalUserID { get; set; }

        public string TennantUserID { get; set; }

        public string EmailAddress { get; set; }

        /// <summary>
        /// Keys are equal when the first field that is non-empty on this side matches
        /// case-insensitively, checked in the order global ID, tenant ID, email. This is not
        /// symmetric and not transitive.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj is UserIDKey)
            {
                var otherUserIdKey = (UserIDKey) obj;

                // An empty field on this side is skipped, so two keys with empty IDs can still
                // match by email.
                if (string.IsNullOrEmpty(GlobalUserID) ||
                    !string.Equals(GlobalUserID, otherUserIdKey.GlobalUserID, StringComparison.OrdinalIgnoreCase))
                {
                    if (string.IsNullOrEmpty(TennantUserID) ||
                        !string.Equals(TennantUserID, otherUserIdKey.TennantUserID, StringComparison.OrdinalIgnoreCase))
                    {
                        return !string.IsNullOrEmpty(EmailAddress)
                               && string.Equals(EmailAddress, otherUserIdKey.EmailAddress,
                                   StringComparison.OrdinalIgnoreCase);
                    }
                }

                return true;
            }

            return false;
        }

        /// <summary>
        /// Keys that Equals treats as equal may share any one field, in any case, and differ in the
        /// others, so no field can feed the hash: every key hashes the same, and hash-based
        /// collections compare keys by Equals alone.
        /// </summary>
        public override int GetHashCode()
        {
            return -102258539;
        }

        public override string ToString()
        {
            // Email is not included, so keys that differ only by email print the same.
            return GlobalUserID + "-" + TennantUserID;
        }
    }
}
