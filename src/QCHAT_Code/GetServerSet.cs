/*
 * Loads the server settings from Q_ServerSet into typed fields. The query runs only while
 * App.serverSet is null. After that, each new instance copies from the cached first row, so
 * database changes are not seen until the cache is cleared.
 */
using System;
using System.Data;

namespace QCHAT_Code
{
    /// <summary>服务器设置：数据库 Q_ServerSet 的一行</summary>
    public class GetServerSet
    {
        public double cpsbd;        //联盟佣金比例
        public int sktime;          //试看时间
        public double money_vip0;
        public double money_vip1;
        public double money_vip2;
        public double money_vip3;
        public int vip1days;
        public int vip2days;
        public int vip3days;
        public string stopip;       //封禁IP段，以 | 分隔
        public string onezfID;
        public string onezfMD5;

        public GetServerSet()
        {
            if (App.serverSet == null)
            {
                App.serverSet = new QCDB().GetDataSet("select cpsbd,sktime,money_vip0,money_vip1,money_vip2,money_vip3,vip1days,vip2days,vip3days,stopip,onezfID,onezfMD5 from Q_ServerSet");
            }
            // Only the first row is read; with no rows, Rows[0] throws.
            DataRow row = App.serverSet.Tables[0].Rows[0];
            cpsbd = Convert.ToDouble(row["cpsbd"]);
            sktime = Convert.ToInt32(row["sktime"]);
            money_vip0 = Convert.ToDouble(row["money_vip0"]);
            money_vip1 = Convert.ToDouble(row["money_vip1"]);
            money_vip2 = Convert.ToDouble(row["money_vip2"]);
            money_vip3 = Convert.ToDouble(row["money_vip3"]);
            vip1days = Convert.ToInt32(row["vip1days"]);
            vip2days = Convert.ToInt32(row["vip2days"]);
            vip3days = Convert.ToInt32(row["vip3days"]);
            // ToString on DBNull gives an empty string, so a null text column reads as "".
            stopip = row["stopip"].ToString();
            onezfID = row["onezfID"].ToString();
            onezfMD5 = row["onezfMD5"].ToString();
        }
    }
}
