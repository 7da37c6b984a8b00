using System;

namespace SelsaRix.GarmeTia
{
    /// <summary>
    /// A failed call to the SelsaRix web API.
    /// </summary>
    public class APIException : Exception
    {
        /// <summary>
        /// A message without arguments is kept as is, so braces in a server message need no escaping.
        /// </summary>
        public APIException(string message, params object[] args)
            : base(args == null || args.Length == 0 ? message : string.Format(message, args))
        {
        }

        public APIException(Exception innerException, string message, params object[] args)
            : base(string.Format(message, args), innerException)
        {
        }
    }

    /// <summary>
    /// The API refused the login, password or token.
    /// </summary>
    public class APIUnauthorizedException : APIException
    {
        public APIUnauthorizedException(string message) : base(message)
        {
        }

        public APIUnauthorizedException(string message, params object[] args) : base(message, args)
        {
        }
    }

    /// <summary>
    /// The API refused the call because the account has no license for it.
    /// </summary>
    public class APILicenseException : APIException
    {
        public APILicenseException(string message) : base(message)
        {
        }
    }
}
