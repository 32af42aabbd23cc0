/*
 * Builds a payment gateway URL from the order fields. The fields go into ordinal key order, and
 * empty ones are dropped. The rest are joined as raw key=value pairs for signing, and are
 * URL-encoded in the given charset for the query string. The signature is the 32-character MD5 hex
 * of the joined pairs plus the key, followed by sign_type.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Web;

namespace QCHAT_Code
{
    public class AliPay
    {
        /// <summary>生成支付宝网关地址：去掉空值参数，其余按名称排序，MD5(参数串+key) 签名</summary>
        public static string CreatUrl(string gateway, string service, string seller_id, string sign_type, string out_trade_no, string subject,
            string paymethod, string total_fee, string exter_invoke_ip, string partner, string key, string return_url, string _input_charset,
            string defaultbank, string bank_code, string notify_url)
        {
            // Ordinal order puts "_input_charset" first, because '_' sorts before lowercase
            // letters, then bank_code, defaultbank and so on. All keys are distinct constants, so
            // Add never meets a duplicate.
            SortedDictionary<string, string> para = new SortedDictionary<string, string>(StringComparer.Ordinal);
            para.Add("service", service);
            para.Add("seller_id", seller_id);
            para.Add("out_trade_no", out_trade_no);
            para.Add("subject", subject);
            para.Add("paymethod", paymethod);
            para.Add("total_fee", total_fee);
            para.Add("exter_invoke_ip", exter_invoke_ip);
            para.Add("partner", partner);
            para.Add("return_url", return_url);
            para.Add("_input_charset", _input_charset);
            para.Add("defaultbank", defaultbank);
            para.Add("bank_code", bank_code);
            para.Add("notify_url", notify_url);
            StringBuilder text = new StringBuilder();
            StringBuilder url = new StringBuilder(gateway);
            Encoding charset = Encoding.GetEncoding(_input_charset);
            foreach (KeyValuePair<string, string> p in para)
            {
                if (string.IsNullOrEmpty(p.Value)) continue; //空值参数不提交也不参与签名
                text.Append(text.Length > 0 ? "&" : "").Append(p.Key).Append("=").Append(p.Value);
                // The gateway is used as given, so it must end with '?' or '&'. Each pair leaves a
                // trailing '&', which "sign=" then follows.
                url.Append(p.Key).Append("=").Append(HttpUtility.UrlEncode(p.Value, charset)).Append("&");
            }
            // The key and sign_type are not in the URL's pairs. Encrypt hashes the UTF-8 bytes
            // whatever the charset.
            string sign = Myfuncation.Encrypt(text.ToString() + key, 1);
            return url.Append("sign=").Append(sign).Append("&sign_type=").Append(sign_type).ToString();
        }
    }
}
