/*
 * Holds process-wide DataSets that GetServerSet and Myconfig load on first use.
 */
using System.Data;

namespace QCHAT_Code
{
    /// <summary>全局缓存：客户端配置与服务器设置，置 null 后下次读取时重新载入</summary>
    public class App
    {
        public static DataSet clientSet;
        public static DataSet serverSet;
    }
}
