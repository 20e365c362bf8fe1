/*
 * Folder names meant to be combined with base paths. Most end in a backslash so a name can be
 * appended directly, while Tablet and Ucto do not.
 */
namespace DraveMex.Constants
{
    public static class FolderConstants
    {
        public const string Tablet = "Tablet";
        public const string MyFoto = "MYFOTO\\";
        public const string CenikyFolder = "CENIKY\\";
        public const string Fronta = "FRONTA\\";
        public const string Ucto = "UCTO"; 
        public const string My_PDF = "MY_PDF\\";
        public const string Forms = "forms\\";
        public const string Propojka = "Propojka\\";
        public const string Net5Folder = "NET5\\";
    }
}
