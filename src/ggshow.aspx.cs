/*
 * Answers client requests with a small gb2312-declared XML document inside a root element, chosen
 * by the type query value. Type 3 returns the session account and the Firecode form of the
 * password saved at login, or empty elements when either is missing. Types 7 and 8 report the
 * remaining free voice and free text counts for the manid query value through getfreelove and
 * getfreekui. Any exception, including those the helpers log and rethrow, becomes a fixed gg
 * element, and the root element is closed either way.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using QCHAT_Code;
namespace QCHAT2010v4_Web
{
    public class ggshow : System.Web.UI.Page
    {
        MyCache _cache = new MyCache();
        protected void Page_Load(object sender, EventArgs e)
        {
            if (!this.Page.IsPostBack)
            {
                // No-cache headers keep clients from reusing a stale answer, since the counts and
                // session data change between calls.
                Response.ContentType = "text/XML";
                Response.Expires = 0;
                Response.ExpiresAbsolute = System.DateTime.Now.AddDays(-1);
                Response.AddHeader("pragma", "no-cache");
                Response.AddHeader("cache-control", "private");
                Response.CacheControl = "no-cache";
                Response.Write("<?xml version=\"1.0\" encoding=\"gb2312\"?>");
                Response.Write("<root>");
                try
                {
                    // The type checks are separate ifs, but one query value can match at most one;
                    // any other value yields an empty root.
                    if (Request.QueryString["type"] == "3")//获取客户端SESSION缓存记住帐户信息
                    {//用于SWF登陆验证
                        if (_cache.GetSession("qchat2009userloginck") != null && _cache.GetSession("qchat2009userpwd") != null)
                        {
                            Response.Write("<Account>" + _cache.GetSession("qchat2009userloginck") + "</Account>");
                            Response.Write("<PassWord>" + _cache.GetSession("qchat2009userpwd") + "</PassWord>");
                        }
                        else
                        {
                            Response.Write("<Account></Account>");
                            Response.Write("<PassWord></PassWord>");
                        }
                    }
                    if (Request.QueryString["type"] == "7")//获取是否可以发免费语音
                    {
                        // manid passes through Firecode here and again inside the helper before it
                        // reaches the SQL text.
                        Response.Write("<gg freelove=\"" + getfreelove(Myfuncation.Firecode(Request.QueryString["manid"])) + "\" />");
                    }
                    if (Request.QueryString["type"] == "8")//获取是否可以发免费文字
                    {
                        Response.Write("<gg freekui=\"" + getfreekui(Myfuncation.Firecode(Request.QueryString["manid"])) + "\" />");
                    }
                }
                catch
                {
                    // Written between the opening root already sent and the closing root below, so
                    // the root element still wraps the reply.
                    Response.Write("<gg txt=\"QCHAT2010视频聊天系统由示例软件开发销售 www.priterix.Com.\" />");
                }
                Response.Write("</root>");
            }
        }
        /// <summary>用户验证是否可以发送免费文字
        /// </summary>
        /// <returns></returns>
        protected int getfreekui(string manid)
        {
            QCDB okmy = new QCDB();
            try
            {
                //获取会员等级 免费次数
                string SQLString = "select Qlevle,freekui,freekuitime from Q_member_info where manid='" + Myfuncation.Firecode(manid) + "'";
                DataSet ds1 = okmy.GetDataSet(SQLString);
                // Rows[0] throws when no member row matches; the catch logs it and rethrows to
                // Page_Load.
                int _level = Convert.ToInt16(ds1.Tables[0].Rows[0]["Qlevle"]);
                // Only levels 4 and 5 get free text messages; every other level returns 0 without
                // touching the stored count.
                if (_level == 4 || _level == 5)
                {
                    bool _isChangeTime = false;
                    string _tipsTime = ds1.Tables[0].Rows[0]["freekuitime"].ToString();
                    // A database null reads back as an empty string here, so a member who has
                    // never used the allowance skips the date check.
                    if (_tipsTime != "" && _tipsTime != null)
                    {
                        DateTime _stTime = Convert.ToDateTime(_tipsTime);
                        // Dates compare as yyyy-MM-dd strings in server local time, so any moment
                        // earlier today counts as today.
                        if (_stTime.ToString("yyyy-MM-dd") == System.DateTime.Now.ToString("yyyy-MM-dd"))
                        {//等于今天
                            _isChangeTime = true;
                        }
                    }
                    //最新次数
                    int _count = 0;
                    // Level 5 example: with freekuitime today and freekui 2, the count becomes 1
                    // and is stored through QC_11 with third argument 1. With freekui 0 it becomes
                    // -1, nothing is stored and -2 is returned. On the first call of a new day the
                    // count is set to 2 and stored.
                    switch (_level)
                    {
                        case 4:
                            if (_isChangeTime)
                            {//说明今天打过免费次数
                                _count = Convert.ToInt16(ds1.Tables[0].Rows[0]["freekui"]) - 1;
                            }
                            else
                            {//说明是第一次登陆使用
                                // Level 4 starts a new day at 0 free text messages, which is still
                                // stored and returned.
                                _count = 0;
                            }
                            //强制更新缓存最新次数
                            if (_count >= 0)
                            {//代表有免费次数 强制更新缓存
                                Stored.QC_11(Myfuncation.Firecode(manid), _count, 1);
                            }
                            else
                            {
                                // -2 is returned in place of any negative count, and QC_11 is not
                                // called for it.
                                _count = -2;
                            }
                            break;
                        case 5:
                            if (_isChangeTime)
                            {//说明今天打过免费次数
                                _count = Convert.ToInt16(ds1.Tables[0].Rows[0]["freekui"]) - 1;
                            }
                            else
                            {//说明是第一次登陆使用
                                _count = 2;
                            }
                            //强制更新缓存最新次数
                            if (_count >= 0)
                            {//代表有免费次数 强制更新缓存
                                Stored.QC_11(Myfuncation.Firecode(manid), _count, 1);
                            }
                            else
                            {
                                _count = -2;
                            }
                            break;
                        default:
                            break;
                    }
                    return _count;
                }
                else
                {
                    return 0;
                }
            }
            catch (Exception ex)
            {
                Log.error("客户端免费次数", ex.ToString());
                // Rethrowing after logging sends the error to Page_Load, which writes its fallback
                // element.
                throw;
            }

        }
        /// <summary>获取用户是否可以发送免费语音
        /// </summary>
        /// <returns></returns>
        protected int getfreelove(string manid)
        {
            QCDB okmy = new QCDB();
            try
            {
                //获取会员等级 免费次数
                string SQLString = "select Qlevle,freelove,freelovetime from Q_member_info where manid='" + Myfuncation.Firecode(manid) + "'";
                DataSet ds1 = okmy.GetDataSet(SQLString);
                int _level = Convert.ToInt16(ds1.Tables[0].Rows[0]["Qlevle"]);
                // Same rules as getfreekui applied to the freelove columns, passing 2 as QC_11's
                // third argument.
                if (_level == 4 || _level == 5)
                {
                    bool _isChangeTime = false;
                    string _tipsTime = ds1.Tables[0].Rows[0]["freelovetime"].ToString();
                    if (_tipsTime != "" && _tipsTime != null)
                    {
                        DateTime _stTime = Convert.ToDateTime(_tipsTime);
                        if (_stTime.ToString("yyyy-MM-dd") == System.DateTime.Now.ToString("yyyy-MM-dd"))
                        {//等于今天
                            _isChangeTime = true;
                        }
                    }
                    //最新次数
                    int _count = 0;
                    switch (_level)
                    {
                        case 4:
                            if (_isChangeTime)
                            {//说明今天打过免费次数
                                // Example: freelove 3 with freelovetime today gives 2, which is
                                // stored and returned.
                                _count = Convert.ToInt16(ds1.Tables[0].Rows[0]["freelove"]) - 1;
                            }
                            else
                            {//说明是第一次登陆使用
                                // Level 4 starts a new day with 1 free voice message, and level 5
                                // with 4.
                                _count = 1;
                            }
                            //强制更新缓存最新次数
                            if (_count >= 0)
                            {//代表有免费次数 强制更新缓存
                                Stored.QC_11(Myfuncation.Firecode(manid), _count, 2);
                            }
                            else
                            {
                                _count = -2;
                            }
                            break;
                        case 5:
                            if (_isChangeTime)
                            {//说明今天打过免费次数
                                _count = Convert.ToInt16(ds1.Tables[0].Rows[0]["freelove"]) - 1;
                            }
                            else
                            {//说明是第一次登陆使用
                                _count = 4;
                            }
                            //强制更新缓存最新次数
                            if (_count >= 0)
                            {//代表有免费次数 强制更新缓存
                                Stored.QC_11(Myfuncation.Firecode(manid), _count, 2);
                            }
                            else
                            {
                                _count = -2;
                            }
                            break;
                        default:
                            break;
                    }
                    return _count;
                }
                else
                {
                    return 0;
                }
            }
            catch (Exception ex)
            {
                Log.error("客户端免费次数", ex.ToString());
                // As in getfreekui, the error is logged and then handled by Page_Load's fallback
                // element.
                throw;
            }

        }
    }
}
