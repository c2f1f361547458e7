/*
 * Holds constant identifier and display name strings for the software.
 */
namespace module81
{
    public class SoftInfo
    {
        public  const  string  SoftId ="HZCX001";
        public  const  string  SoftName ="回执查询系统";
    }
}
