// The stand-in Android device's network switch, barcode camera and photo gallery: `network off|on` sets the
// connectivity the app reads (CrossConnectivity), `scan TEXT` answers a barcode scan (ZXing's MobileBarcodeScanner)
// and `photo PATH` a photo pick or shot (Media plugin's CrossMedia). An answer given before the app asks waits for
// its next scan or pick; while the app waits for one, the screen says so and the device counts as idle.
using System;
using System.IO;
using System.Text;
using System.Threading.Tasks;
using Connectivity.Plugin;
using Media.Plugin;
using Xamarin.Forms.Platform.Android;
using ZXing.Mobile;

namespace PocketDoctor.StandIn
{
    public sealed partial class AndroidDevice
    {
        readonly Asked scan = new Asked(), photo = new Asked();

        /// <summary>Turns the network off or on (CrossConnectivity.Current.IsConnected).</summary>
        public void Network(string state)
        {
            Run(() => CrossConnectivity.Current.IsConnected = state == "on" ? true : state == "off" ? false : throw new ArgumentException("network off|on"));
        }

        /// <summary>Answers the pending (else the next) barcode scan with TEXT.</summary>
        public void Scan(string text) { Run(() => scan.Answer(text)); }

        /// <summary>Answers the pending (else the next) photo pick or shot with a copy of the picture at PATH.</summary>
        public void Photo(string path)
        {
            var copy = Path.Combine(Environment.GetEnvironmentVariable("HOME"), "DCIM", Guid.NewGuid().ToString("N") + Path.GetExtension(path));
            Directory.CreateDirectory(Path.GetDirectoryName(copy));
            File.Copy(path, copy);
            Run(() => photo.Answer(copy));
        }

        void HookInputs()
        {
            CrossConnectivity.Current.IsConnected = true;
            var waiting = MainLooper.WaitingForUser;
            MainLooper.WaitingForUser = () => waiting() || scan.Pending != null || photo.Pending != null;
            MobileBarcodeScanner.ScanHandler = async () =>
            {
                var text = await scan.Ask();
                return new ZXing.Result(text, null, null, ZXing.BarcodeFormat.QR_CODE);
            };
            CrossMedia.Current.Picker = options => photo.Ask();
        }

        string InputsShown()
        {
            var text = new StringBuilder();
            if (!CrossConnectivity.Current.IsConnected)
                text.AppendLine("(network off)");
            if (scan.Pending != null)
                text.AppendLine("(camera: scanning a barcode; answer: scan TEXT)");
            if (photo.Pending != null)
                text.AppendLine("(gallery/camera: choosing a photo; answer: photo PATH)");
            return text.ToString();
        }

        // A question the app asks the user through a device (the camera, the gallery).
        class Asked
        {
            string next;
            public TaskCompletionSource<string> Pending;

            public Task<string> Ask()
            {
                if (next != null)
                {
                    var answer = next;
                    next = null;
                    return Task.FromResult(answer);
                }
                Pending = new TaskCompletionSource<string>(TaskCreationOptions.RunContinuationsAsynchronously);
                return Pending.Task;
            }

            public void Answer(string value)
            {
                var pending = Pending;
                Pending = null;
                if (pending != null)
                    pending.SetResult(value);
                else
                    next = value;
            }
        }
    }
}
