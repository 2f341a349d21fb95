using System;

namespace Ixmerix.SEO.FormViewUpdate
{
    /// <summary>
    /// 一个可更新的文件
    /// </summary>
    public class UpdateItemManage
    {
        /// <summary>
        /// 本地没有的新增文件
        /// </summary>
        public bool isNewAdd { get; set; }

        /// <summary>
        /// 文件名
        /// </summary>
        public string dataname { get; set; }

        /// <summary>
        /// 版本
        /// </summary>
        public string version { get; set; }

        /// <summary>
        /// 下载地址
        /// </summary>
        public string downloadurl { get; set; }

        /// <summary>
        /// 文件大小（字节）
        /// </summary>
        public string filesize { get; set; }

        /// <summary>
        /// 发布日期
        /// </summary>
        public string updatetimes { get; set; }
    }
}
