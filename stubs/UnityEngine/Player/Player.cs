// Part of the Unity engine stand-in: the player host - scenes, the frame loop and the device on standard input.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// Unity 播放器的替身：启动程序注册场景并运行；设备命令从输入读取，渲染结果写到输出。
    /// </summary>
    public static class Player
    {
        private static readonly Queue<(string objectName, string method, string arg)> _messages = new Queue<(string, string, string)>();
        private static TextWriter _output = Console.Out;

        internal static int FrameCount { get; private set; }

        internal static bool QuitRequested { get; private set; }

        /// <summary> 注册场景：名字 + 创建场景根对象的方法 </summary>
        public static void AddScene(string name, Action build)
        {
            Scenes.Register(name, build);
        }

        /// <summary> 设置序列化字段（相当于在编辑器里给字段赋值） </summary>
        public static void Set(Object target, string field, object value)
        {
            Serialization.SetField(target, field, value);
        }

        /// <summary> 加载第一个场景，然后逐行执行设备命令直到 quit 或输入结束 </summary>
        public static int Run(string firstScene, TextReader input, TextWriter output)
        {
            _output = output;
            Scenes.Load(firstScene);
            string line;
            while (!QuitRequested && (line = input.ReadLine()) != null)
            {
                Device.Execute(line.Trim());
            }
            output.Flush();
            return 0;
        }

        /// <summary> 运行一帧 </summary>
        internal static void Frame()
        {
            FrameCount++;
            // Game time grows by the fixed FrameTime each frame, whereas Unity adds the measured
            // length of the frame.
            Time.time += Time.FrameTime;
            while (_messages.Count > 0)
            {
                var m = _messages.Dequeue();
                SendMessageNow(m.objectName, m.method, m.arg);
            }
            Scenes.LoadPending();
            Lifecycle.StartPhase();
            Lifecycle.UpdatePhase();
            Coroutines.ResumePhase();
            Lifecycle.DestroyPhase();
            Input.EndFrame();
        }

        internal static void Quit()
        {
            QuitRequested = true;
        }

        internal static void Write(string line)
        {
            _output.WriteLine(line);
        }

        /// <summary> UnitySendMessage：下一帧送达 </summary>
        internal static void SendMessage(string objectName, string method, string arg)
        {
            _messages.Enqueue((objectName, method, arg));
        }

        internal static void SendMessageNow(string objectName, string method, string arg)
        {
            GameObject go = Scenes.Find(objectName);
            if (go == null)
            {
                Debug.LogError($"SendMessage: no object '{objectName}'");
                return;
            }
            foreach (MonoBehaviour mb in go.GetComponents<MonoBehaviour>())
            {
                MethodInfo m = Lifecycle.FindMessage(mb.GetType(), method, arg == null ? 0 : 1) ?? Lifecycle.FindMessage(mb.GetType(), method, 1);
                if (m != null)
                {
                    Lifecycle.Invoke(m, mb, m.GetParameters().Length == 0 ? new object[0] : new object[] { arg ?? string.Empty });
                }
            }
        }
    }
}
