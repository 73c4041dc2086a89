using System;
using Android.Runtime;

namespace Com.Umeng.Update {
	// Metadata.xml XPath interface reference: path="/api/package[@name='com.umeng.update']/interface[@name='UmengDownloadListener']"
	[Register ("com/umeng/update/UmengDownloadListener", "", "Com.Umeng.Update.IUmengDownloadListenerInvoker")]
	public interface IUmengDownloadListener : global::Android.Runtime.IJavaObject {

		// Metadata.xml XPath method reference: path="/api/package[@name='com.umeng.update']/interface[@name='UmengDownloadListener']/method[@name='OnDownloadEnd' and count(parameter)=2 and parameter[1][@type='int'] and parameter[2][@type='java.lang.String']]"
		[Register ("OnDownloadEnd", "(ILjava/lang/String;)V", "GetOnDownloadEnd_ILjava_lang_String_Handler:Com.Umeng.Update.IUmengDownloadListenerInvoker, PelneDor.Android")]
		void OnDownloadEnd (int p0, string p1);

		// Metadata.xml XPath method reference: path="/api/package[@name='com.umeng.update']/interface[@name='UmengDownloadListener']/method[@name='OnDownloadStart' and count(parameter)=0]"
		[Register ("OnDownloadStart", "()V", "GetOnDownloadStartHandler:Com.Umeng.Update.IUmengDownloadListenerInvoker, PelneDor.Android")]
		void OnDownloadStart ();

		// Metadata.xml XPath method reference: path="/api/package[@name='com.umeng.update']/interface[@name='UmengDownloadListener']/method[@name='OnDownloadUpdate' and count(parameter)=1 and parameter[1][@type='int']]"
		[Register ("OnDownloadUpdate", "(I)V", "GetOnDownloadUpdate_IHandler:Com.Umeng.Update.IUmengDownloadListenerInvoker, PelneDor.Android")]
		void OnDownloadUpdate (int p0);

	}
}
