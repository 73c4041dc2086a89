/*
 * Backs a page that picks, photographs and removes condition images, and also offers video
 * selection and microphone recording. The "media" constructor creates the image lists, and the
 * parameterless one resolves the media picker and wires the record and stop commands. So the image
 * methods need the first constructor and the audio commands need the second. Each new image is
 * resized into a large and a small path and checked against the stored large paths. If it is new,
 * both paths are appended to the string lists and the small one to patient_inmemo_image.
 * RefreshDataEvent is then invoked without a null check, so a handler must be attached first.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using Xamarin.Forms;
using XLabs.Forms.Mvvm;
using XLabs.Ioc;
using XLabs.Platform.Device;
using XLabs.Platform.Mvvm;
using XLabs.Platform.Services.Media;

namespace PocketDoctor
{
	/// <summary>
	/// Media view model.
	/// 选图片
	/// </summary>
	public class MediaViewModel : ViewModel
	{
		private IMediaPicker _mediaPicker;
		private ImageSource _imageSource;
		private string _videoInfo;
		private Command _takePictureCommand;
		private Command _selectPictureCommand;
		private Command _selectVideoCommand;
		private string _status;

		//定义图片选择刷新事件
		public delegate void RefreshDataDelegate();
		public event RefreshDataDelegate RefreshDataEvent;

		/// <summary>
		/// 病情图片列表
		/// </summary>
		/// <value>The patient inmemo image.</value>
		public System.Collections.ObjectModel.ObservableCollection<MemoImageEntity> patient_inmemo_image { get; set; }

		/// <summary>
		/// 病情图片列表大图
		/// </summary>
		/// <value>The list memo image.</value>
		public List<string> list_memo_image { get; set; }
		/// <summary>
		/// 病情图片列表小图
		/// </summary>
		/// <value>The list memo imageshink.</value>
		public List<string> list_memo_imageshink { get; set; }
		/// <summary>
		/// Recomputed for each pick: true when the new large path already appears in
		/// list_memo_image.
		/// </summary>
		private bool IsImageSelected;//判断是否重复添加图片
		public bool ImageStatus;//显示删除Image按钮控制使用
		/// <summary>
		/// Captured at construction, so continuations given this scheduler run on the
		/// synchronization context of the thread that built the view model.
		/// </summary>
		private readonly TaskScheduler scheduler = TaskScheduler.FromCurrentSynchronizationContext();
		/// <summary>
		/// Holds the result of ResizeBitmap: index 0 goes to list_memo_image, and index 1 goes to
		/// list_memo_imageshink and the MemoImageEntity.
		/// </summary>
		private List<string> list_Image;


		/// <summary>
		/// 构造函数
		/// </summary>
		/// <param name="_type">Type.容器类型</param>
		public MediaViewModel(string _type)
		{
			// Only the "media" type creates the lists; any other value leaves them null.
			if (_type == "media")//图片选择控件
			{
				patient_inmemo_image = new System.Collections.ObjectModel.ObservableCollection<MemoImageEntity>();
				list_Image = new List<string>();
				list_memo_image = new List<string>();
				list_memo_imageshink = new List<string>();
				// The small list starts with one preset entry, so it runs one longer than
				// list_memo_image: after the first pick they hold 1 and 2 entries.
				list_memo_imageshink.Add("favor_iocn_2");
			}
		}

		/// <summary>
		/// 构造函数
		/// </summary>
		public MediaViewModel()
		{
			SetupPhoto();
			SetupAudio();
		}
		public ImageSource ImageSource
		{
			get { return _imageSource; }
			set { SetProperty(ref _imageSource, value); }
		}

		public string VideoInfo
		{
			get { return _videoInfo; }
			set { SetProperty(ref _videoInfo, value); }
		}

		public Command TakePictureCommand
		{
			get
			{
				// Created on first read and then cached, so bindings always get the same instance;
				// it can always execute.
				return _takePictureCommand ?? (_takePictureCommand = new Command(async () => await TakePicture(), () => true)
				);
			}
		}
		/// <summary>
		/// 选择视频
		/// </summary>
		public Command SelectVideoCommand
		{
			get
			{
				return _selectVideoCommand ?? (_selectVideoCommand = new Command(async () => await SelectVideo(), () => true)
				);
			}
		}

		public string Status
		{
			get { return _status; }
			private set { SetProperty(ref _status, value); }
		}

		private void SetupPhoto()
		{
			// Keeps the first picker found; a picker registered with DependencyService wins over
			// the device's own.
			if (_mediaPicker != null)
			{
				return;
			}

			var device = Resolver.Resolve<IDevice>();
			_mediaPicker = DependencyService.Get<IMediaPicker>() ?? device.MediaPicker;
		}

		private string audioFileName;
		private int sampleRate;
		private bool isRecording;
		public Command RecordCommand { get; private set; }
		public Command StopCommand { get; private set; }
		private IAudioStream audioStream;
		private WaveRecorder recorder;

		private void SetupAudio()
		{
			sampleRate = 16000;
			var app = Resolver.Resolve<IXFormsApp>();
			string timeName = System.DateTime.Now.ToString("yyyyMMddHHmmss");
			// Device.OnPlatform takes the iOS, Android and Windows Phone values in that order. On
			// Android the name has no folder, and on the others the timestamped .wav sits under
			// AppDataDirectory.
			FileName = Device.OnPlatform(Path.Combine(app.AppDataDirectory, timeName + ".wav"), timeName + ".wav", Path.Combine(app.AppDataDirectory, timeName + ".wav"));
			var device = Resolver.Resolve<IDevice>();
			if (device != null)
			{
				audioStream = device.Microphone;
				recorder = new WaveRecorder();
			}
			// Starting attaches the broadcast handler, opens FileName for writing and starts
			// recording at SampleRate. The task's result then becomes IsRecording, and both
			// commands re-query CanExecute. It needs a microphone, support for the 16000 rate, no
			// recording in progress and a file manager.
			RecordCommand = new Command(() =>
			{
				audioStream.OnBroadcast += audioStream_OnBroadcast;
				recorder.StartRecorder(audioStream, device.FileManager.OpenFile(FileName, XLabs.Platform.Services.IO.FileMode.Create, XLabs.Platform.Services.IO.FileAccess.Write), SampleRate)
					.ContinueWith(t =>
				   {
					   if (t.IsCompleted)
					   {
						   IsRecording = t.Result;
						   RecordCommand.ChangeCanExecute();
						   StopCommand.ChangeCanExecute();
					   }
					   else if (t.IsFaulted)
					   {
						   audioStream.OnBroadcast -= audioStream_OnBroadcast;
					   }
				   });
			}, () => RecordingEnabled && audioStream.SupportedSampleRates.Contains(SampleRate) && !IsRecording && device.FileManager != null);
			// Stopping detaches the handler before awaiting StopRecorder, then clears IsRecording
			// and refreshes both commands.
			StopCommand = new Command(async () =>
			{
				audioStream.OnBroadcast -= audioStream_OnBroadcast;
				await recorder.StopRecorder();
				IsRecording = false;
				RecordCommand.ChangeCanExecute();
				StopCommand.ChangeCanExecute();
			}, () => IsRecording);
		}
		/// <summary>
		/// 拍照
		/// </summary>
		/// <returns>The picture.</returns>
		private async Task TakePicture()
		{
			SetupPhoto();
			//清空已选图片
			ImageSource = null;
			// Fault and cancel write Status and return before RefreshDataEvent, so only a
			// successful photo triggers a refresh.
			await _mediaPicker.TakePhotoAsync(new CameraMediaStorageOptions { DefaultCamera = CameraDevice.Front, MaxPixelDimension = 400 })
					.ContinueWith(t =>
					{
						if (t.IsFaulted)
						{
							Status = t.Exception.InnerException.ToString();
							return;
						}
						else if (t.IsCanceled)
						{
							Status = "Canceled";
							return;
						}
						else
						{
							var mediaFile = t.Result;
							// FromStream takes a factory, so mediaFile.Source is read when the
							// image loads, not here.
							ImageSource = ImageSource.FromStream(() => mediaFile.Source);
						}
						//刷新数据
						RefreshDataEvent();
					}, scheduler);
		}
		/// <summary>
		/// 选择图片
		/// </summary>
		public async void SelectPicture()
		{
			SetupPhoto();
			ImageSource = null;
			try
			{
				var mediaFile = await _mediaPicker.SelectPhotoAsync(new CameraMediaStorageOptions { DefaultCamera = CameraDevice.Front, MaxPixelDimension = 400 });
				ImageSource = ImageSource.FromStream(() => mediaFile.Source);
				list_Image = Xamarin.Forms.DependencyService.Get<IUtilPicture>().ResizeBitmap(mediaFile.Path);
				IsImageSelected = false;
				// Ends true if any stored large path equals the new one, and false otherwise,
				// including when the list is empty.
				foreach (string imagePath in list_memo_image)
				{
					if (imagePath.Equals(list_Image[0]))
					{
						IsImageSelected = true;
						break;
					}
					else
					{
						IsImageSelected = false;
					}
				}
				if (IsImageSelected)
				{
					Xamarin.Forms.DependencyService.Get<ISystemToast>().DisplayToast("图片已选");
					// A duplicate returns before any list changes and before RefreshDataEvent.
					return;
				}
				else
				{
					// The three collections are appended together, so the large and small entries
					// stay in the same order.
					list_memo_image.Add(list_Image[0]);
					list_memo_imageshink.Add(list_Image[1]);
					patient_inmemo_image.Add(new MemoImageEntity(list_Image[1]));
					ImageStatus = true;
				}
				RefreshDataEvent();
			}
			catch (Exception ex)
			{
				Status = ex.Message;
			}
		}

		/// <summary>
		/// 拍照做病情图
		/// </summary>
		public async void TakePictureMemo()
		{
			SetupPhoto();
			ImageSource = null;
			// Follows the same flow as SelectPicture, but inside a continuation on the captured
			// scheduler. Here the duplicate return only leaves the continuation, and fault or
			// cancel set Status with no refresh.
			await _mediaPicker.TakePhotoAsync(new CameraMediaStorageOptions { DefaultCamera = CameraDevice.Front, MaxPixelDimension = 400 })
					.ContinueWith(t =>
					{
						if (t.IsFaulted)
						{
							Status = t.Exception.InnerException.ToString();
						}
						else if (t.IsCanceled)
						{
							Status = "Canceled";
						}
						else
						{
							var mediaFile = t.Result;
							list_Image = Xamarin.Forms.DependencyService.Get<IUtilPicture>().ResizeBitmap(mediaFile.Path);
							IsImageSelected = false;
							foreach (string imagePath in list_memo_image)
							{
								if (imagePath.Equals(list_Image[0]))
								{
									IsImageSelected = true;
									break;
								}
								else
								{
									IsImageSelected = false;
								}
							}
							if (IsImageSelected)
							{
								Xamarin.Forms.DependencyService.Get<ISystemToast>().DisplayToast("图片已选");
								return;
							}
							else
							{
								list_memo_image.Add(list_Image[0]);
								list_memo_imageshink.Add(list_Image[1]);
								patient_inmemo_image.Add(new MemoImageEntity(list_Image[1]));
								ImageStatus = true;
							}
							RefreshDataEvent();
						}
					}, scheduler);
		}

		/// <summary>
		/// 除去中间的病情图片
		/// </summary>
		/// <param name="imagePath">Image path.</param>  
		public void RemoveImagePath(string imagePath)
		{
			//这里删除图片路径
			list_memo_image.Remove(list_memo_image.FirstOrDefault(p => Path.GetFileName(p) == Path.GetFileName(imagePath)));
			// Large paths match by file name only, and nothing is removed unless a null entry
			// exists when none matches. The small list and the entities below need the exact
			// string.
			list_memo_imageshink.Remove(imagePath);

			// Starts as an entity that is not in the collection, so with no match the Remove
			// changes nothing; with several matches the last one goes. ImageStatus turns false
			// either way.
			MemoImageEntity matchedImage = new MemoImageEntity();
			foreach (var item in patient_inmemo_image)
			{
				if (item.MemoImageShink.Equals(imagePath))
				{
					matchedImage = item;
				}
			}
			patient_inmemo_image.Remove(matchedImage);
			ImageStatus = false;
			RefreshDataEvent();
		}
		private async Task SelectVideo()
		{
			SetupPhoto();
			VideoInfo = "Selecting video";
			try
			{
				// A null result and a TaskCanceledException each get their own message.
				// RefreshDataEvent runs after the try/catch on every path.
				var mediaFile = await _mediaPicker.SelectVideoAsync(new VideoMediaStorageOptions());
				if (mediaFile != null)
				{
					VideoInfo = string.Format("Your video size {0} MB", ConvertBytesToMegabytes(mediaFile.Source.Length));
				}
				else
				{
					VideoInfo = "No video was selected";
				}
			}
			catch (Exception ex)
			{
				if (ex is TaskCanceledException)
				{
					VideoInfo = "Selecting video canceled";
				}
				else
				{
					VideoInfo = ex.Message;
				}
			}
			RefreshDataEvent();
		}

		private static double ConvertBytesToMegabytes(long bytes)
		{
			// Divides by 1024 twice in float: 5,242,880 bytes gives 5.0.
			return bytes / 1024f / 1024f;
		}

		private void audioStream_OnBroadcast(object sender, XLabs.EventArgs<byte[]> e)
		{
		}

		public bool RecordingEnabled
		{
			get { return audioStream != null; }
		}

		public bool IsRecording
		{
			get { return isRecording; }
			set { SetProperty(ref isRecording, value); }
		}

		public int SampleRate
		{
			get { return sampleRate; }
			set { SetProperty(ref sampleRate, value); }
		}

		public string FileName
		{
			get { return audioFileName; }
			set { SetProperty(ref audioFileName, value); }
		}

		/// <summary>
		/// 添加图片列表
		/// </summary>
		/// <param name="listImage">Memo image shink.</param>
		public void AddPatientInMemoImage(string listImage)
		{
			// Adds only to the observable collection and leaves both string lists unchanged.
			patient_inmemo_image.Add(new MemoImageEntity(listImage));
		}
		/// <summary>
		/// 移除图片列表
		/// </summary>
		/// <param name="listImage">Memo image shink.</param>
		public void RemovePatientInMemoImage(string listImage)
		{
			// Removes the first entity whose path equals listImage. The break matters because
			// changing an ObservableCollection during enumeration makes the next step throw.
			foreach (var item in patient_inmemo_image)
			{
				if (item.MemoImageShink == listImage)
				{
					patient_inmemo_image.Remove(item);
					Task.Delay(200);
					break;
				}
			}
		}
		/// <summary>
		/// 插入病情
		/// </summary>
		public void InsertPatientMemoDB()
		{
		}
		/// <summary>
		/// 删除病情
		/// </summary>
		public void DeletePatientMemoDB()
		{
		}
		/// <summary>
		/// 插入病情图片
		/// </summary>
		public void InsertPatientMemoImageDB()
		{
		}
		/// <summary>
		/// 删除病情图片
		/// </summary>
		public void DeletePatientMemoImageDB()
		{
		}
	}
}
