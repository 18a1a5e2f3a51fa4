// Stand-in for MediaPortal's host program: loads a plug-in, opens its window, takes typed
// clicks and keys, renders and prints the screen as text.
using System;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using MediaPortal.GUI.Library;
using MediaPortal.Util;
using Action = MediaPortal.GUI.Library.Action;

namespace MediaPortal
{
    public static class Program
    {
        private const string Usage = "commands: click N, key N (0-5), setup, quit";
        private static ISetupForm plugin;

        public static int Main(string[] args)
        {
            if (args.Length != 2)
            {
                Console.WriteLine("usage: MediaPortal.exe <plug-in dll> <skin folder>");
                return 2;
            }
            if (!Load(args[0], args[1]))
                return 1;
            Console.WriteLine(Usage);
            // Commands come as typed lines from standard input and each screen is printed as text,
            // unlike MediaPortal, which draws its windows and takes remote and keyboard input.
            for (string line = ""; line != null && line.Trim() != "quit"; line = Console.ReadLine())
            {
                if (line.Trim() != "")
                    Command(line);
                Render();
                Console.Write(Screen());
            }
            return 0;
        }

        public static bool Load(string pluginFile, string skin)
        {
            GUIGraphicsContext.Skin = skin;
            plugin = null;
            foreach (Type type in Assembly.LoadFrom(pluginFile).GetTypes())
            {
                if (type.IsAbstract || !(typeof(GUIWindow).IsAssignableFrom(type) || typeof(ISetupForm).IsAssignableFrom(type)))
                    continue;
                object instance = Activator.CreateInstance(type);
                GUIWindow window = instance as GUIWindow;
                if (window != null)
                {
                    if (!window.Init())
                    {
                        Console.WriteLine("window {0}: its skin failed to load", window.GetID);
                        return false;
                    }
                    GUIWindowManager.Add(window);
                }
                if (instance is ISetupForm)
                    plugin = (ISetupForm)instance;
            }
            if (plugin == null)
            {
                Console.WriteLine("no plug-in in {0}", pluginFile);
                return false;
            }
            string text, image, imageFocus, picture;
            plugin.GetHome(out text, out image, out imageFocus, out picture);
            Console.WriteLine("plug-in: {0} ({1}) by {2}; home button: {3}; window {4}; can enable: {5}, enabled by default: {6}, has setup: {7}",
                plugin.PluginName(), plugin.Description(), plugin.Author(), text, plugin.GetWindowId(),
                plugin.CanEnable(), plugin.DefaultEnabled(), plugin.HasSetup());
            GUIWindowManager.ActivateWindow(plugin.GetWindowId());
            return true;
        }

        public static void Command(string line)
        {
            string[] words = line.Trim().Split(' ');
            int id;
            GUIWindow window = GUIWindowManager.GetWindow(GUIWindowManager.ActiveWindow);
            if (words[0] == "setup")
            {
                plugin.ShowPlugin();
            }
            else if (words.Length != 2 || !int.TryParse(words[1], out id))
            {
                Console.WriteLine(Usage);
            }
            else if (words[0] == "click")
            {
                GUIControl control = window.GetControl(id);
                if (control == null || !control.Visible || !control.Enabled)
                    Console.WriteLine("control {0} is not shown or not enabled", id);
                else
                    window.OnMessage(new GUIMessage(GUIMessage.MessageType.GUI_MSG_CLICKED, id));
            }
            else if (words[0] == "key" && id >= 0 && id <= 5)
            {
                window.OnAction(new Action(Action.ActionType.REMOTE_0 + id));
            }
            else
            {
                Console.WriteLine(Usage);
            }
        }

        public static void Render()
        {
            // 75 frames of 0.02 seconds, each followed by a 20 ms sleep, stand for about 1.5
            // seconds of MediaPortal's render loop, which runs all the time a window is shown.
            for (int i = 0; i < 75; i++)
            {
                GUIWindowManager.GetWindow(GUIWindowManager.ActiveWindow).Render(0.02f);
                Thread.Sleep(20);
            }
        }

        public static string Screen()
        {
            StringBuilder screen = new StringBuilder();
            screen.AppendLine("window " + GUIWindowManager.ActiveWindow);
            foreach (GUIControl control in GUIWindowManager.GetWindow(GUIWindowManager.ActiveWindow).ControlList)
            {
                GUIImage image = control as GUIImage;
                if (!control.Visible || (image != null && image.FileName == null))
                    continue;
                string text = image != null ? image.FileName : Regex.Replace(control.Label, @"#\w+", tag => GUIPropertyManager.GetProperty(tag.Value));
                screen.AppendLine(string.Format("{0} {1}: {2}{3}", control.Type, control.Id, text, control.Enabled ? "" : " (disabled)"));
            }
            foreach (string sound in Utils.PlayedSounds)
                screen.AppendLine("sound: " + sound);
            Utils.PlayedSounds.Clear();
            return screen.ToString();
        }
    }
}
