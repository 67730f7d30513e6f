using System.Configuration;

namespace ConvertServer.Properties
{
    /// <summary>
    /// ユーザー設定。呼び出し側は毎回 new するので、Save() した値が次のインスタンスで読まれる。
    /// </summary>
    internal sealed class Settings : ApplicationSettingsBase
    {
        /// <summary>
        /// ファイル名を文字列連結でつなぐため、区切り文字で終わること。
        /// </summary>
        [UserScopedSetting]
        [DefaultSettingValue("wwwroot/")]
        public string wwwroot
        {
            get { return (string)this["wwwroot"]; }
            set { this["wwwroot"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("8080")]
        public int http_port
        {
            get { return (int)this["http_port"]; }
            set { this["http_port"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("8081")]
        public int proxy_http_port
        {
            get { return (int)this["proxy_http_port"]; }
            set { this["proxy_http_port"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("localhost")]
        public string ntp_client_server_address
        {
            get { return (string)this["ntp_client_server_address"]; }
            set { this["ntp_client_server_address"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("123")]
        public int ntp_client_server_port
        {
            get { return (int)this["ntp_client_server_port"]; }
            set { this["ntp_client_server_port"] = value; }
        }

        /// <summary>
        /// UTCからの時差(時間)
        /// </summary>
        [UserScopedSetting]
        [DefaultSettingValue("0")]
        public int ntp_client_zone
        {
            get { return (int)this["ntp_client_zone"]; }
            set { this["ntp_client_zone"] = value; }
        }

        /// <summary>
        /// 連続同期の間隔(秒)
        /// </summary>
        [UserScopedSetting]
        [DefaultSettingValue("60")]
        public int ntp_client_interval
        {
            get { return (int)this["ntp_client_interval"]; }
            set { this["ntp_client_interval"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("True")]
        public bool ntp_client_protcol_ntp
        {
            get { return (bool)this["ntp_client_protcol_ntp"]; }
            set { this["ntp_client_protcol_ntp"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("False")]
        public bool ntp_client_continu
        {
            get { return (bool)this["ntp_client_continu"]; }
            set { this["ntp_client_continu"] = value; }
        }

        /// <summary>
        /// Mono は代入されていない値を空で書き出すので、保存の前にすべての値を代入し直す。
        /// </summary>
        public override void Save()
        {
            foreach (SettingsProperty property in Properties)
            {
                this[property.Name] = this[property.Name];
            }
            base.Save();
        }
    }
}
