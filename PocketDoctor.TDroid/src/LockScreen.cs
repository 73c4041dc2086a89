/*
 * Connects the app's lock-screen service to the Xamarin.Controls.LockScreen library on Android.
 * LockScreenSetting gives the library custom messages, a solid background and CustomValidator,
 * which keeps the passcode in local settings under "passkey", encrypted by Cypt. A second setting,
 * "needlock", marks a pending lock: Active writes a non-empty value, a successful ValidatePasscode
 * clears it, and NeedLock reports whether it is set. Settings objects are built fresh and passed
 * through InitSettings before use, because the validator exists only after that call.
 */
using System;
using Xamarin.Forms;
using Xamarin.Controls.LockScreen.Android;
using Android.Views;
using Android.Graphics;
using LockScreen;
using Acr.Settings;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace PocketDoctor.TDroid
{
    /// <summary>
    /// 解锁实现
    /// </summary>
    public class LockService_Android : ILockScreenService
    {
        public LockService_Android()
        {
        }

        public bool HasPassCode()
        {
            var lockScreenSetting = new LockScreenSetting();
            lockScreenSetting.InitSettings(Forms.Context);
            return lockScreenSetting.PasscodeValidator.HasPasscode();
        }

        public void Enable()
        {
            Locker<LockScreenSetting>.Enable(Forms.Context);
        }

        public void Disable()
        {
            var lockScreenSetting = new LockScreenSetting();
            lockScreenSetting.InitSettings(Forms.Context);
            lockScreenSetting.PasscodeValidator.RemovePasscode();
        }

        public void Active()
        {
            Locker<LockScreenSetting>.Activate(Forms.Context);
            // Only the non-emptiness of needlock is checked, so the random number is just a
            // marker; Next(100) yields 0 to 99, and every one of those is a non-empty string.
            Acr.Settings.Settings.Local.Set<string>("needlock", new Random().Next(100).ToString());//写状态
        }

        public bool NeedLock()
        {
            return !string.IsNullOrEmpty(Acr.Settings.Settings.Local.Get<string>("needlock",null));

        }
    }

    public class LockScreenSetting : DefaultSettings
    {
        public override void InitSettings(Android.Content.Context context)
        {
            AutoSubmit = true;
            Messages = new CustomLockMessages();
            PasscodeValidator = new CustomValidator();
            BackgroundView = new CustomBackground(context);
            

        }

       
    }

    internal class CustomBackground : Android.Views.View
    {
        public CustomBackground(Android.Content.Context context) : base(context)
        {
        }

        public override void Draw(Canvas canvas)
        {
      
            // A new Paint is built on every draw, and it fills the whole canvas with one solid
            // color.
            canvas.DrawRect(0, 0, canvas.Width, canvas.Height, new Paint() { Color = Android.Graphics.Color.Rgb(47, 168, 185) });
        }

    }

    public class CustomLockMessages : DefaultMessages
    {
        public CustomLockMessages()
        {
            EnterPasscode = "输入你的屏幕安全码";
            ConfirmPasscode = "请重复确认你的屏幕安全码";
            TryAgain = "重试";

        }
    }

    public class CustomValidator : IPasscodeValidator
    {
 
        public bool HasPasscode()
        {
            return !string.IsNullOrEmpty(Acr.Settings.Settings.Local.Get<string>("passkey", null));

        }

        public void SetPasscode(string passcode)
        {
            // Only the encrypted Base64 form is stored. An empty passcode encrypts to an empty
            // string, which HasPasscode then reports as no passcode.
            string encyPasscode = new Cypt().EncryptString(passcode);
            Acr.Settings.Settings.Local.Set<string>("passkey", encyPasscode);
        }

        public void RemovePasscode()
        {
           Acr.Settings.Settings.Local.Remove("passkey");
        }

        public bool ValidatePasscode(string passcode)
        {
            // The resume time is stamped on every attempt, whether or not the code matches.
            AppGlobal.lastResume = DateTime.Now;
            string encyPasscode = Acr.Settings.Settings.Local.Get<string>("passkey", null);
            string realPasscode = new Cypt().DecryptString(encyPasscode);
            if (passcode == realPasscode)
            {
                // Clearing needlock to an empty string makes NeedLock return false until Active is
                // called again.
                Acr.Settings.Settings.Local.Set<string>("needlock", "");
                return true;
            }
            else {
                return false;
            }
        }
    }



    //加密
    public  class Cypt {

        /// <summary>
        /// The key is derived from these constants alone, with no salt, so the same input always
        /// encrypts to the same output.
        /// </summary>
        const string initVector = "EXAMPLE_IV_16BYT";
        const string passPhrase = "CHANGE_ME_PASSPHRASE";
        const int keysize = 256;

        public Cypt() { 
        
        }

        public string EncryptString(string plainText)
        {
            if (string.IsNullOrEmpty(plainText))
                return string.Empty;

            byte[] initVectorBytes = Encoding.UTF8.GetBytes(initVector);
            byte[] plainTextBytes = Encoding.UTF8.GetBytes(plainText);
            // PasswordDeriveBytes with a null salt yields a 32-byte, 256-bit key. RijndaelManaged
            // keeps its default 128-bit block, so this is AES in CBC mode with the library's
            // default padding.
            byte[] keyBytes = new PasswordDeriveBytes(passPhrase, null).GetBytes(32);
            var symmetricKey = new RijndaelManaged() { Mode = CipherMode.CBC };
            var encryptor = symmetricKey.CreateEncryptor(keyBytes, initVectorBytes);

            using (var memoryStream = new MemoryStream())
            {
                using (var cryptoStream = new CryptoStream(memoryStream, encryptor, CryptoStreamMode.Write))
                {
                    cryptoStream.Write(plainTextBytes, 0, plainTextBytes.Length);
                    // FlushFinalBlock writes the padded last block; reading the memory stream
                    // before this call would miss up to one block.
                    cryptoStream.FlushFinalBlock();

                    byte[] cipherTextBytes = memoryStream.ToArray();
                    memoryStream.Close();
                    cryptoStream.Close();
                    return Convert.ToBase64String(cipherTextBytes);
                }
            }
        }

        public string DecryptString(string cipherText)
        {
            if (string.IsNullOrEmpty(cipherText))
                return string.Empty;

            byte[] initVectorBytes = Encoding.ASCII.GetBytes(initVector);
            byte[] cipherTextBytes = Convert.FromBase64String(cipherText);
            byte[] keyBytes = new PasswordDeriveBytes(passPhrase, null).GetBytes(32);
            var symmetricKey = new RijndaelManaged() { Mode = CipherMode.CBC };
            var decryptor = symmetricKey.CreateDecryptor(keyBytes, initVectorBytes);

            using (var memoryStream = new MemoryStream(cipherTextBytes))
            {
                using (var cryptoStream = new CryptoStream(memoryStream, decryptor, CryptoStreamMode.Read))
                {
                    // Padding makes the ciphertext at least as long as the plaintext, so a buffer
                    // of the ciphertext's length is enough, and the byte count returned by Read
                    // trims the padding.
                    byte[] plainTextBytes = new byte[cipherTextBytes.Length];
                    int decryptedByteCount = cryptoStream.Read(plainTextBytes, 0, plainTextBytes.Length);
                    memoryStream.Close();
                    cryptoStream.Close();
                    return Encoding.UTF8.GetString(plainTextBytes, 0, decryptedByteCount);
                }
            }
        }
    
    }
}
