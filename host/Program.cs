/*
 * dotnet run --project host [-- SCENE] [--save FOLDER] [--debug-delete]
 * Starts the game (on "FieldScene" unless another scene is named) and reads one command a line
 * from standard input, echoing each. Saves go under FOLDER, or $GAME_SAVE_DIR, or the user's
 * local application data. Debug.Log lines go to standard error.
 */
using System;

namespace Host
{
    static class Program
    {
        static void Main(string[] args)
        {
            string scene = "FieldScene";
            string save = Environment.GetEnvironmentVariable("GAME_SAVE_DIR");
            bool debugDelete = false;
            for (int i = 0; i < args.Length; i++)
            {
                if (args[i] == "--save") save = args[++i];
                else if (args[i] == "--debug-delete") debugDelete = true;
                else scene = args[i];
            }
            if (string.IsNullOrEmpty(save)) save = null;

            var game = new Game(save, scene, debugDelete);
            Console.WriteLine("started " + scene + "; commands: wait S, tap NAME, hold NAME S, click NAME, type TEXT, pause, resume, quit, away MINUTES, show");
            string line;
            while (!game.Quitted && (line = Console.ReadLine()) != null)
            {
                Console.WriteLine("> " + line);
                game.Run(line);
            }
        }
    }
}
