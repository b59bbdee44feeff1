// Stand-in for Unity's Android bridge. The UnityPlayer class's "currentActivity" is the device
// stand-in: GetDeviceName gives this machine's host name, ShowToast and StartVibrator print what
// they got, googlePurchase is a billing stand-in that takes no payment and grants nothing, rateNow
// prints that the store page would open. Any other method throws as a missing Java method.
using System;

namespace UnityEngine
{
    public class AndroidJavaObject
    {
        public void Call(string methodName, params object[] args)
        {
            Call<object>(methodName, args);
        }

        public T Call<T>(string methodName, params object[] args)
        {
            switch (methodName)
            {
                case "GetDeviceName":
                    return (T)(object)System.Net.Dns.GetHostName();
                case "ShowToast":
                    Console.WriteLine("Toast: " + args[0]);
                    return default(T);
                case "StartVibrator":
                    Console.WriteLine("Vibrator: pattern {" + string.Join(", ", (long[])args[0]) + "}, repeat " + args[1]);
                    return default(T);
                case "googlePurchase":
                    Console.WriteLine("Billing: " + args[0] + " not paid, nothing granted");
                    return default(T);
                case "rateNow":
                    Console.WriteLine("Store: the rating page would open");
                    return default(T);
                default:
                    throw new AndroidJavaException("java.lang.NoSuchMethodError: no method " + methodName);
            }
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        private readonly string className;

        public AndroidJavaClass(string className)
        {
            this.className = className;
        }

        public T GetStatic<T>(string fieldName)
        {
            if (className != "com.unity3d.player.UnityPlayer" || fieldName != "currentActivity")
            {
                throw new AndroidJavaException("java.lang.NoSuchFieldError: no field " + className + "." + fieldName);
            }
            return (T)(object)new AndroidJavaObject();
        }
    }

    public class AndroidJavaException : Exception
    {
        public AndroidJavaException(string message) : base(message)
        {
        }
    }
}
