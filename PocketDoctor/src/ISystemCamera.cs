using Xamarin.Forms;

namespace PocketDoctor
{
    public interface ISystemCamera
    {
        /// <summary>
        /// 保存图片
        /// </summary>
        /// <param name="imgSrc"></param>
        /// <param name="id"></param>
        void SavePictureToSD(ImageSource imgSrc, int id);
        string GetPictureFromSD(int id);
    }
}
