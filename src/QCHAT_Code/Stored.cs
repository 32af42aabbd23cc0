/*
 * Runs each data change as one SQL text built by concatenation. String values pass through Q,
 * which quotes them, while numbers are appended as their text. Exec and Count open a new QCDB for
 * every call, so a guarding count and the change it guards are separate round trips. Passwords are
 * stored as Password(pwd, salt). The member salt serves Q_member_info, and the back salt serves
 * Q_Manager, Q_GirlManager and Q_Union. The admin and union login pages hash the typed password
 * with the back salt to compare.
 */
using System;

namespace QCHAT_Code
{
    /// <summary>存储过程：每个 QC_nn 执行其语句，返回受影响的行数（大于 0 为成功）
    /// </summary>
    public class Stored
    {
        //会员密码与后台帐号密码的加密串，登陆与改密都用它
        public const string MemberSalt = "QJH_2009_1.01";
        public const string BackSalt = "SALT_PLACEHOLDER";

        private static string Q(string value)
        {
            // Doubling each quote keeps the value inside one SQL literal, so O'Neil becomes
            // 'O''Neil' and null becomes ''.
            return "'" + (value ?? "").Replace("'", "''") + "'";
        }

        private static int Exec(string sql)
        {
            return new QCDB().ExecuteSql(sql);
        }

        private static int Count(string sql)
        {
            return new QCDB().GetCount(sql);
        }

        public static string Password(string pwd, string salt)
        {
            // Two rounds of 32-character MD5 hex: the hex of the password, with the salt appended,
            // is hashed again. The tests check stored values with this same formula.
            return Myfuncation.Encrypt(Myfuncation.Encrypt(pwd, 1) + salt, 1);
        }

        /// <summary>新建未付款订单，订单号已存在时返回 0</summary>
        public static int QC_O1(string orderid, string manid, double orderamount, string cid, int paytype, string payip, string vipgirl)
        {
            // A duplicate order id returns 0 without inserting. A new row starts with dealAmount 0
            // and payStatus 1.
            if (Count("select count(*) from Q_Order where orderid=" + Q(orderid)) > 0)
            {
                return 0;
            }
            return Exec("insert into Q_Order (orderid,manid,orderamount,dealAmount,cid,paytype,payip,vipgirl,payStatus,ordertime) values ("
                + Q(orderid) + "," + Q(manid) + "," + orderamount + ",0," + Q(cid) + "," + paytype + "," + Q(payip) + "," + Q(vipgirl) + ",1,getdate())");
        }

        /// <summary>修改主播资料：n=1 密码、昵称与欢迎词，n=2 昵称与欢迎词</summary>
        public static int QC_O7(int n, string pwd, string nickname, string welcome, string girlid)
        {
            // Any n other than 1 takes the nickname-only branch. The welcome text is written in
            // both cases, by a second statement in the same batch.
            string set = n == 1 ? "passwd=" + Q(pwd) + ",nickname=" + Q(nickname) : "nickname=" + Q(nickname);
            return Exec("update Q_member_info set " + set + " where manid=" + Q(girlid) + ";update Q_girl_info set welcome=" + Q(welcome) + " where girlid=" + Q(girlid));
        }

        /// <summary>更新免费次数：type 1 免费文字，2 免费语音</summary>
        public static int QC_11(string manid, int count, int type)
        {
            // Any type other than 1 selects freelove. The matching timestamp column is the field
            // name plus "time", as in freekuitime.
            string field = type == 1 ? "freekui" : "freelove";
            return Exec("update Q_member_info set " + field + "=" + count + "," + field + "time=getdate() where manid=" + Q(manid));
        }

        /// <summary>记录登陆：type 1 管理员，2 主播经理人</summary>
        public static int QC_13(string account, string ip, int type)
        {
            // Any type other than 1 goes to Q_GirlManager. logsum counts logins, and the admin
            // login reads the old values before calling this.
            string table = type == 1 ? "Q_Admin" : "Q_GirlManager";
            return Exec("update " + table + " set lasttime=getdate(),lastip=" + Q(ip) + ",logsum=logsum+1 where account=" + Q(account));
        }

        /// <summary>修改密码：type 1 推广经理，2 主播经理人，5 会员</summary>
        public static int QC_16(string account, string pwd, int type, string oldpwd)
        {
            // Types 1 and 2 use the back salt. Type 5 uses the member salt and takes the account
            // as manid. Any other type returns 0 without touching the database.
            switch (type)
            {
                case 1:
                    return Exec("update Q_Manager set password=" + Q(Password(pwd, BackSalt)) + " where account=" + Q(account));
                case 2:
                    return Exec("update Q_GirlManager set password=" + Q(Password(pwd, BackSalt)) + " where account=" + Q(account));
                case 5:
                    return Exec("update Q_member_info set passwd=" + Q(Password(pwd, MemberSalt)) + " where manid=" + Q(account));
                default:
                    return 0;
            }
        }

        /// <summary>VIP 到期，等级恢复为普通用户</summary>
        public static int QC_17(string manid)
        {
            return Exec("update Q_member_info set Qlevle=1 where manid=" + Q(manid));
        }

        /// <summary>添加联盟公告</summary>
        public static int QC_22(string qtitle, string qbody, int hostid, int qhit)
        {
            return Exec("insert into Q_Union_News (qtitle,qbody,hostid,qhit,qtime) values (" + Q(qtitle) + "," + Q(qbody) + "," + hostid + "," + qhit + ",getdate())");
        }

        /// <summary>修改联盟公告</summary>
        public static int QC_23(string qtitle, string qbody, int qid)
        {
            return Exec("update Q_Union_News set qtitle=" + Q(qtitle) + ",qbody=" + Q(qbody) + " where qid=" + qid);
        }

        /// <summary>删除推广经理，已有下属联盟时不删除</summary>
        public static int QC_25(string account, int type)
        {
            // A manager named in any Q_Union.isManager keeps its row, and the call returns 0.
            if (Count("select count(*) from Q_Union where isManager=" + Q(account)) > 0)
            {
                return 0;
            }
            return Exec("delete from Q_Manager where account=" + Q(account));
        }

        /// <summary>推广经理限制登陆</summary>
        public static int QC_26(string account, int isstop, int type)
        {
            return Exec("update Q_Manager set isstop=" + isstop + " where account=" + Q(account));
        }

        /// <summary>添加推广经理</summary>
        public static int QC_28(string account, string pwd, int isstop, int hostid, int type)
        {
            // New managers start with logsum 0, and isstop is stored as given.
            return Exec("insert into Q_Manager (account,password,isstop,hostid,regtime,logsum) values (" + Q(account) + "," + Q(Password(pwd, BackSalt)) + "," + isstop + "," + hostid + ",getdate(),0)");
        }

        /// <summary>留言与公告：type 1 留言审核，2 删除留言，4 删除公告</summary>
        public static int QC_37(int id, int isstop, int type)
        {
            // Type 3 and any other unlisted type return 0.
            switch (type)
            {
                case 1:
                    return Exec("update Q_Message set isstop=" + isstop + " where pid=" + id);
                case 2:
                    return Exec("delete from Q_Message where pid=" + id);
                case 4:
                    return Exec("delete from Q_Union_News where qid=" + id);
                default:
                    return 0;
            }
        }

        /// <summary>会员封号与解封</summary>
        public static int QC_39(string manid, int isstop)
        {
            return Exec("update Q_member_info set isstop=" + isstop + " where manid=" + Q(manid));
        }

        /// <summary>删除会员与其帐户，K币大于 100 时不删除</summary>
        public static int QC_40(string manid)
        {
            // The guard is strictly greater than 100. A balance of exactly 100, or no balance row
            // at all, lets the delete go ahead, and the balance row goes before the member.
            if (Count("select count(*) from Q_member_balance where remainPoint>100 and manid=" + Q(manid)) > 0)
            {
                return 0;
            }
            return Exec("delete from Q_member_balance where manid=" + Q(manid) + ";delete from Q_member_info where manid=" + Q(manid));
        }

        /// <summary>联盟帐号审核（isstop）</summary>
        public static int QC_41(int uid, int isstop)
        {
            return Exec("update Q_Union set isstop=" + isstop + " where uid=" + uid);
        }

        /// <summary>删除联盟帐号，已有会员带此联盟ID时不删除</summary>
        public static int QC_42(int uid)
        {
            // Any member row carrying this uid blocks the delete and returns 0.
            if (Count("select count(*) from Q_member_info where uid=" + uid) > 0)
            {
                return 0;
            }
            return Exec("delete from Q_Union where uid=" + uid);
        }

        /// <summary>联盟帐号改密</summary>
        public static int QC_43(int uid, string pwd)
        {
            return Exec("update Q_Union set password=" + Q(Password(pwd, BackSalt)) + " where uid=" + uid);
        }

        /// <summary>主播兑点申请：全部K币按兑点比例折合人民币，并从余额中扣除；
        /// 在一个事务中锁住余额，读出与清零之间不会有别的K币进出或重复申请</summary>
        public static int QC_49(string manid)
        {
            // Only a manid present in Q_girl_info is affected: the join limits the insert and the
            // exists clause limits the reset. RMB is remainPoint*duidot/10000, so 5000 points at
            // duidot 2000 give 1000.
            return Exec("set xact_abort on;begin transaction;insert into Q_girl_AtoRMB (manid,point,RMB,body,paydate,ezt,isstop) select A.manid,A.remainPoint,A.remainPoint*B.duidot/10000,'',getdate(),0,0 from Q_member_balance A with (updlock,holdlock),Q_girl_info B where A.manid=B.girlid and A.manid=" + Q(manid)
                + ";update Q_member_balance set remainPoint=0 where manid=" + Q(manid) + " and exists (select * from Q_girl_info where girlid=" + Q(manid) + ");commit transaction");
        }
    }
}
