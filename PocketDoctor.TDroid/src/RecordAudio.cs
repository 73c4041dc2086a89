/*
 * Records microphone audio to a timestamped file in a PocketDoctor folder on external storage, and
 * plays that file back as soon as recording stops. One MediaRecorder and one MediaPlayer are
 * reused across calls, so each StartRecordAudio must be followed by StopRecordAudio before the
 * next start.
 */
using System;
using Android.Media;
using System.IO;
using Xamarin.Forms;

namespace PocketDoctor.TDroid
{
    public class RecordAudio:Java.Lang.Object,IRecordAudio
    {
        MediaRecorder _recorder = new MediaRecorder();
        MediaPlayer _player = new MediaPlayer();
        //录音文件路径
        string audioPath;
        //录音文件名
        string audioName;
        string audioFilePath;

        public RecordAudio()
        {
            Init();
        }

        void Init()
        {
            audioPath = Android.OS.Environment.ExternalStorageDirectory + "/PocketDoctor";
            Java.IO.File file = new Java.IO.File(audioPath);
            if (!file.Exists())
            {
                file.Mkdirs();
            }
        }

        public void StartRecordAudio()
        {
            //更新文件名称
            string dateTime = DateTime.Now.ToString("yyyyMMddHHmmss");
            // The name has one-second resolution, so two starts within the same second write to
            // the same file.
            audioName = dateTime + ".mp3";

            //播放文件路径
            audioFilePath = audioPath + "/" + audioName;

            Java.IO.File file = new Java.IO.File(audioFilePath);
            if (!file.Exists())
            {
                try
                {
                    file.CreateNewFile();
                }
                catch (Exception e)
                {
                }
            }

            //初始化录音对象
            _recorder.SetAudioSource(AudioSource.Mic);
            // MediaRecorder needs this order: audio source, output format, encoder, output file,
            // then Prepare and Start.
            _recorder.SetOutputFormat(OutputFormat.ThreeGpp);
            _recorder.SetAudioEncoder(AudioEncoder.AmrNb);
            _recorder.SetOutputFile(audioFilePath);
            _recorder.Prepare();
            _recorder.Start();
        }

        public void StopRecordAudio()
        {
            _recorder.Stop();
            // Reset returns the recorder to its initial state, so the next StartRecordAudio can
            // configure it again.
            _recorder.Reset();

            _player.Reset();
            _player.SetDataSource(audioFilePath);
            _player.Prepare();
            _player.Start();
        }
    }
}
