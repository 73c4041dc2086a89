/*
 * Implements ISystemCamera with empty members: saving does nothing, and GetPictureFromSD returns
 * no path for any id.
 */
using System;
using Xamarin.Forms;

namespace PocketDoctor.TDroid
{
    public class SystemCamera: Java.Lang.Object, ISystemCamera
    {
        public SystemCamera()
        {
        }

        public async void SavePictureToSD(ImageSource imgSrc, int id)
        {
        }

        public string GetPictureFromSD(int id)
        {
            return "";
        }


    }
}
