/*
 * Mirrors a session-token response as nested classes with public lowercase fields. The top level
 * holds the expiry, status and token. Under _embedded sit the user's id and profile, and under
 * _links sit a cancel href with its allow hints. No JSON attributes are used, so any serializer
 * matches members by their exact field names, underscores included.
 */
using System;

namespace SelsaRix.GarmeTia.Models
{
    public class SessionTokenInfo
    {
        public DateTime expiresAt;
        public string status;
        public string sessionToken;
        public Embeded _embedded;
        public Links _links;

        public class Embeded
        {
            public User user;
            public class User
            {
                public string id;
                /// <summary>
                /// Held as a string, not a DateTime, so no date parsing happens on read.
                /// </summary>
                public string passwordChanged;
                public Profile profile;

                public class Profile
                {
                    public string login;
                    public string firstName;
                    public string lastName;
                    public string locale;
                    public string timeZone;
                }
            }
        }

        public class Links
        {
            public Cancel cancel;

            public class Cancel
            {
                public string href;
                public Hints hints;
                public class Hints
                {
                    public string[] allow;
                }
            }
        }
    }
}
