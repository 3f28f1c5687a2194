/*
 * Holds one static key string shared process-wide; once it holds a non-empty value, later
 * assignments are silently ignored.
 */
namespace LibSrv
{
    public class ConstValue
    {
        private static string _publicKey;
        public static string PublicKey    //密钥
        {
            get { 
                return ConstValue._publicKey; 
            }
            set {
                // Assigning null or empty leaves the key replaceable by a later assignment.
                if (string.IsNullOrEmpty(_publicKey))
                    ConstValue._publicKey = value;
            }
        }   
    }
}
