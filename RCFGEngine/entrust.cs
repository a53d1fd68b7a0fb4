/*
 * Declares enumerations of certificate kinds and two vPro options.
 */
namespace RCFGEngine
{
    public enum CertificateTypes 
    { 
        MultipleSSL,
        SecondLevelSSL,
        SingleSSL,
        UCC,
        WildCard
    };

    public enum vPro
    {
        OU,
        OIU
    };
}
