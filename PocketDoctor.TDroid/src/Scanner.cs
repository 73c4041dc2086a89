/*
 * Opens the ZXing camera scanner and returns the decoded barcode text.
 */
using PocketDoctor.TPortable.Services.Basic;
using System;
using System.Threading.Tasks;
using ZXing.Mobile;

using Android.Graphics;

namespace PocketDoctor.TDroid
{

    public class Scanner : IScanner
    {
        public async Task<string> Scan()
        {
            try
            {
                var scanner = new MobileBarcodeScanner();
                var result = await scanner.Scan();

                // A null result means the scan ended without a barcode, for example when it is
                // cancelled, and is reported as an empty string.
                if (result != null)
                {
                    Console.WriteLine("Scanned Barcode: " + result.Text);
                    return result.Text;
                }
                else
                {
                    Console.WriteLine("Scanned Barcode: null ");
                    return "";
                }


                
            }
            catch (Exception ex)
            {
                // Any scanner failure also yields an empty string, so callers cannot tell a
                // failure from a cancelled scan.
                return "";
            }
        }
    }
}
