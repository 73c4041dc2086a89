using System.Collections.Generic;

namespace PocketDoctor
{
    public interface IUtilPicture
    {
        /// <summary>
        /// 传入图片地址 可以传回来一个图片文件路径
        /// 传入图片文件将图片压缩后保存到指定路径
        /// 下次使用的时候返回该路径
        /// </summary>
        List<string> ResizeBitmap(string imagePath);

        /// <summary>
        /// 删除图片文件
        /// </summary>
        void DeletePicture(string imagePath);
    }

}
