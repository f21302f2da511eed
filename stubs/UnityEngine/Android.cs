// Stand-in for the Unity engine (UnityEngine): AndroidJavaClass/AndroidJavaObject as the Android side
// of the billing and exit plug-in. Like the real plug-in it answers on a later frame by sending a
// message to the game's object: every payment answers unpaid ("fail"); only a test's own call may
// set PaymentAnswer to "ok". The exit call asks the game to quit through AXY_EXIT_CallBack.
using System.Linq;

namespace UnityEngine
{
    public class AndroidJavaObject
    {
        /// <summary>What the billing side answers. A test alone may change it.</summary>
        public static string PaymentAnswer = "fail";

        protected readonly string className;

        public AndroidJavaObject(string className)
        {
            this.className = className;
        }

        public T GetStatic<T>(string fieldName) where T : class
        {
            return fieldName == "currentActivity" ? new AndroidJavaObject("currentActivity") as T : null;
        }

        public void Call(string methodName, params object[] args)
        {
            switch (methodName)
            {
                case "EgamePay_Pay":
                    string answer = PaymentAnswer;
                    Engine.RunNextFrame(() => SendToGame("PaymentHelper", "PayBackReceive", answer));
                    break;
                case "Egame_Exit":
                    Engine.RunNextFrame(() => SendToGame("AYXScrpite", "AXY_EXIT_CallBack", null));
                    break;
                default:
                    Debug.Log("Android plug-in: " + methodName);
                    break;
            }
        }

        private static void SendToGame(string componentType, string method, string message)
        {
            GameObject target = GameObject.all.FirstOrDefault(g => g.components.Any(c => c.GetType().Name == componentType));
            if (target != null) target.SendMessage(method, message, SendMessageOptions.DontRequireReceiver);
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }
}
