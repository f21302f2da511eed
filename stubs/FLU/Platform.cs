// Stand-in for the FLU platform plug-in: the program's version, read from the game assembly.
using System;
using System.Linq;

namespace FLU
{
    public static class Platform
    {
        public static string getAppVersion()
        {
            var game = AppDomain.CurrentDomain.GetAssemblies().FirstOrDefault(a => a.GetName().Name == "Game");
            return game == null ? "0.0" : game.GetName().Version.ToString(3);
        }
    }
}
