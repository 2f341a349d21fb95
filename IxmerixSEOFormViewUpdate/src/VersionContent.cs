using System;

namespace Ixmerix.SEO.FormViewUpdate
{
    /// <summary>
    /// 启动时取得的版本数据
    /// </summary>
    public static class VersionContent
    {
        /// <summary>
        /// 更新服务返回的版本列表
        /// </summary>
        public static string serverVersionXml;
    }
}
