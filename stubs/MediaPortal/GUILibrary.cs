// Stand-in for MediaPortal's GUI library: windows loaded from skin XML, their controls, messages and properties.
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using MediaPortal.Util;

namespace MediaPortal.GUI.Library
{
    public interface ISetupForm
    {
        string PluginName();
        string Description();
        string Author();
        void ShowPlugin();
        bool CanEnable();
        int GetWindowId();
        bool DefaultEnabled();
        bool HasSetup();
        bool GetHome(out string strButtonText, out string strButtonImage, out string strButtonImageFocus, out string strPictureImage);
    }

    public class GUIWindow
    {
        private readonly List<GUIControl> controls = new List<GUIControl>();

        public virtual int GetID { get; set; }

        public IList<GUIControl> ControlList
        {
            get { return controls; }
        }

        public virtual bool Init()
        {
            return false;
        }

        public bool Load(string skinFile)
        {
            string path = Utils.LocalPath(skinFile);
            if (!File.Exists(path))
                return false;
            XmlDocument skin = new XmlDocument();
            skin.Load(path);
            // Only type, id and label are read, and every type but image becomes a plain
            // GUIControl; MediaPortal builds a typed control for each skin type with all its
            // attributes.
            foreach (XmlElement node in skin.SelectNodes("/window/controls/control"))
            {
                string type = node["type"].InnerText;
                GUIControl control = type == "image" ? new GUIImage() : new GUIControl();
                control.Type = type;
                control.Id = int.Parse(node["id"].InnerText);
                control.Label = node["label"] == null ? "" : node["label"].InnerText;
                controls.Add(control);
            }
            return true;
        }

        public GUIControl GetControl(int controlId)
        {
            return controls.Find(control => control.Id == controlId);
        }

        public virtual bool OnMessage(GUIMessage message)
        {
            if (message.Message == GUIMessage.MessageType.GUI_MSG_WINDOW_INIT)
                OnPageLoad();
            if (message.Message == GUIMessage.MessageType.GUI_MSG_CLICKED)
                OnClicked(message.SenderControlId, GetControl(message.SenderControlId), default(Action.ActionType));
            return true;
        }

        public virtual void OnAction(Action action)
        {
        }

        /// <summary>
        /// Draws nothing in this stub, while a MediaPortal window's Render draws its controls.
        /// </summary>
        public virtual void Render(float timePassed)
        {
        }

        protected virtual void OnPageLoad()
        {
        }

        protected virtual void OnClicked(int controlId, GUIControl control, Action.ActionType actionType)
        {
        }
    }

    public class GUIControl
    {
        public int Id;
        public string Type;
        public string Label;
        public bool Visible = true;
        public bool Enabled = true;

        public static void ShowControl(int windowId, int controlId)
        {
            GUIWindowManager.GetWindow(windowId).GetControl(controlId).Visible = true;
        }

        public static void HideControl(int windowId, int controlId)
        {
            GUIWindowManager.GetWindow(windowId).GetControl(controlId).Visible = false;
        }

        public static void EnableControl(int windowId, int controlId)
        {
            GUIWindowManager.GetWindow(windowId).GetControl(controlId).Enabled = true;
        }

        public static void DisableControl(int windowId, int controlId)
        {
            GUIWindowManager.GetWindow(windowId).GetControl(controlId).Enabled = false;
        }
    }

    public class GUIImage : GUIControl
    {
        public string FileName;

        public void SetFileName(string fileName)
        {
            FileName = Utils.LocalPath(fileName);
        }
    }

    public class GUIMessage
    {
        public enum MessageType
        {
            GUI_MSG_WINDOW_INIT,
            GUI_MSG_WINDOW_DEINIT,
            GUI_MSG_CLICKED
        }

        public GUIMessage(MessageType message, int senderControlId)
        {
            Message = message;
            SenderControlId = senderControlId;
        }

        public MessageType Message { get; private set; }
        public int SenderControlId { get; private set; }
    }

    public class Action
    {
        // 0 is no remote button, as for a click
        public enum ActionType
        {
            REMOTE_0 = 1,
            REMOTE_1,
            REMOTE_2,
            REMOTE_3,
            REMOTE_4,
            REMOTE_5
        }

        public ActionType wID;

        public Action(ActionType wID)
        {
            this.wID = wID;
        }
    }

    public static class GUIWindowManager
    {
        private static readonly Dictionary<int, GUIWindow> windows = new Dictionary<int, GUIWindow>();
        private static int previousWindow;

        public static int ActiveWindow { get; private set; }

        public static void Add(GUIWindow window)
        {
            windows[window.GetID] = window;
        }

        public static GUIWindow GetWindow(int windowId)
        {
            return windows[windowId];
        }

        public static void ActivateWindow(int windowId)
        {
            GUIWindow current;
            if (windows.TryGetValue(ActiveWindow, out current))
                current.OnMessage(new GUIMessage(GUIMessage.MessageType.GUI_MSG_WINDOW_DEINIT, 0));
            previousWindow = ActiveWindow;
            ActiveWindow = windowId;
            windows[windowId].OnMessage(new GUIMessage(GUIMessage.MessageType.GUI_MSG_WINDOW_INIT, 0));
        }

        public static void ShowPreviousWindow()
        {
            ActivateWindow(previousWindow);
        }
    }

    public static class GUIPropertyManager
    {
        private static readonly Dictionary<string, string> properties = new Dictionary<string, string>();

        public static void SetProperty(string tag, string tagValue)
        {
            properties[tag] = tagValue;
        }

        public static string GetProperty(string tag)
        {
            string tagValue;
            return properties.TryGetValue(tag, out tagValue) ? tagValue : "";
        }
    }

    public static class GUIGraphicsContext
    {
        public static string Skin;
    }

    public static class Log
    {
        /// <summary>
        /// Writes the formatted line to standard error, while MediaPortal's Log writes to its log
        /// file.
        /// </summary>
        public static void Write(string format, params object[] args)
        {
            Console.Error.WriteLine(format, args);
        }
    }
}
