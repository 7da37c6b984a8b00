/*
 * Gathers the numeric constants for calls into the Windows CryptoAPI in advapi32.dll, plus the
 * size and slot indexes of a three-entry encryption key array. Algorithm identifiers are composed
 * by OR-ing a class, a type and a sub-id, the same way the Windows headers compose ALG_ID values.
 */
using System;

using Basic;

namespace RT_Encryption
{
    public class Consts
    {
        //Const
          public const int cEncryptionKeyCount                                    = 3;
	  /// <summary>
	  /// Valid indexes run from 0 to cEncryptionKeyCount - 1, so adding a slot also means raising
	  /// the count.
	  /// </summary>
	  public const int cClientServerKeyIndex                                  = 0;
	  public const int cActivationKeyIndex                                    = 1;
	  public const int cLicenseeDetailsKeyIndex                               = 2;

        public const String DLLName                                         = "advapi32.dll";

        // Algorithm classes
        public const int ALG_TYPE_ANY                                       = (0);
        // Algorithm sub ids
        public const int ALG_SID_MD5                                        = (3);

        // Algorithm types
        public const int ALG_TYPE_BLOCK                                     = (3 << 9);

        // Generic sub-ids
        public const int ALG_SID_3DES_112                                   = (9);

        // Algorithm classes
        public const int ALG_CLASS_DATA_ENCRYPT                             = (3 << 13);

        // Algorithm classes
        public const int ALG_CLASS_HASH                                     = (4 << 13);

        // Algorithm identifier definitions
        public const int CALG_MD5                                           = (ALG_CLASS_HASH | ALG_TYPE_ANY | ALG_SID_MD5);
        /// <summary>
        /// Worked through: CALG_MD5 above is 32768 | 0 | 3 = 32771 (0x8003), and this one is 24576
        /// | 1536 | 9 = 26121 (0x6609).
        /// </summary>
        public const int CALG_3DES_112                                      = (ALG_CLASS_DATA_ENCRYPT | ALG_TYPE_BLOCK | ALG_SID_3DES_112);

        public const int AT_SIGNATURE                                       = (2);

        public const int PUBLICKEYBLOB                                      = (0x6);
        public const int PRIVATEKEYBLOB                                     = (0x7);
        public const int PLAINTEXTKEYBLOB                                   = (0x8);

        public const int CRYPT_EXPORTABLE                                   = (0x00000001);
    }
}
