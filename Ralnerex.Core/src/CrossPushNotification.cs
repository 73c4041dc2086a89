/*
 * Holds the push-notification entry point: a single PushNotificationImplementation whose Token
 * holds the registration ID, and a settable listener that receives registration, message,
 * unregistration and error callbacks. The abstractions namespace defines the device type and the
 * two interfaces.
 */
using System.Collections.Generic;
using Ralnerex.PushNotification.Plugin.Abstractions;

namespace Ralnerex.Core
{
    /// <summary>
    /// 推送入口：平台收到注册号后写入 Token，收到消息后交给 PushNotificationListener
    /// </summary>
    public static class CrossPushNotification
    {
        /// <summary>
        /// Created once, when the class is first used; the interface exposes Token read-only, so
        /// writing it needs the concrete type.
        /// </summary>
        public static IPushNotification Current { get; } = new PushNotificationImplementation();

        /// <summary>
        /// Null until a listener is assigned.
        /// </summary>
        public static IPushNotificationListener PushNotificationListener { get; set; }
    }

    public class PushNotificationImplementation : IPushNotification
    {
        public string Token { get; set; }
    }
}

namespace Ralnerex.PushNotification.Plugin.Abstractions
{
    public enum DeviceType
    {
        Android,
        iOS
    }

    public interface IPushNotification
    {
        string Token { get; }
    }

    public interface IPushNotificationListener
    {
        /// <summary>
        /// Receives a message's key-value data and the platform it arrived on.
        /// </summary>
        void OnMessage(IDictionary<string, object> Parameters, DeviceType deviceType);

        void OnRegistered(string Token, DeviceType deviceType);

        void OnUnregistered(DeviceType deviceType);

        void OnError(string message, DeviceType deviceType);
    }
}
