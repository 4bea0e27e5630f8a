/*
 * Copies a fixed list of mod files from the working directory into a Terraria folder under Steam
 * in Program Files, then offers to open that folder in Explorer. The static constructor sets the
 * bitness flag and file list before Main runs. Main picks the Program Files root from that flag,
 * copies each file with overwrite, reports failures without stopping, and waits for keys before
 * exiting.
 */
namespace TehModAPI_Installer
{
    using System;
    using System.Diagnostics;
    using System.IO;


    class Program
    {
        static bool is64;
        static string[] files;
        static string[] shortcuts;
        static Program()
        {
            // operating system we're currently running under - is it 64-bit or not
            is64 = System.Environment.Is64BitOperatingSystem;
            files = new string[] { "TehModAPI.exe", "TehModAPI console.exe", @"Content\pixel.png", @"Content\gradient.png" };
            shortcuts = new string[] { "TehModAPI.exe", "TehModAPI", "TehModAPI console.exe", "TehModAPI (Developers)" };
        }
        static void Main(string[] args)
        {
            Console.ForegroundColor = ConsoleColor.White;
            Console.WriteLine("The program is about to install TehModAPI for you, press any key to continue.");
            Console.WriteLine("NOTE** This will only work if your steam folder is installed to program files.");
            Console.ReadKey();
            Console.Clear();

            Console.WriteLine("Locating Terraria directory...");
            string terraria_folder;

            // A 64-bit OS uses the x86 Program Files folder, a 32-bit one the plain folder. The
            // trailing backslash lets file names be appended directly. The "found" message below
            // is printed without checking that the folder exists.
            if (is64) terraria_folder = Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86) + @"\Steam\steamapps\common\terraria\";
            else terraria_folder = Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles) + @"\Steam\steamapps\common\terraria\";

            Console.ForegroundColor = ConsoleColor.Green;
            Console.WriteLine("Terraria directory found at: " + terraria_folder);
            Console.ForegroundColor = ConsoleColor.White;

            foreach (string file in files)
            {
                Console.Write("Installing \"" + file + "\"... ");

                // A failed copy only prints its error, so the loop still tries the remaining
                // files.
                try
                {
                    // The source path is relative to the current working directory. The target
                    // keeps the same relative path, so the Content images land in the game's
                    // Content folder.
                    File.Copy(file, terraria_folder + file, true);
                                        
                    Console.ForegroundColor = ConsoleColor.Green;
                    Console.WriteLine("Finished.");
                } catch(Exception e)
                {
                    Console.ForegroundColor = ConsoleColor.Red;
                    Console.WriteLine("Failed with error:");
                    Console.WriteLine(e.Message);
                }
                Console.ForegroundColor = ConsoleColor.White;
            }
            Console.WriteLine();
			bool changeDir = false;
			Console.WriteLine("Would you like to be taken to the installation folder? (y/n)");
			// Read returns a single character code once Enter is pressed. 121 is 'y' and 89 is
			// 'Y'; any other input, or none, leaves changeDir false.
			int input = Console.Read();
			if (input.Equals(121) || input.Equals(89)) {
				changeDir = true;
			}

			Console.WriteLine();

			if (changeDir) {
				Process p = new Process();
				p.StartInfo.FileName = "explorer.exe";
				p.StartInfo.Arguments = terraria_folder;
				p.Start();
			}


	        Console.WriteLine("Finished!");
            Console.ReadKey();
			// Exits with Environment.ExitCode, which this code never sets, so it stays at its
			// default of 0.
			Environment.Exit(Environment.ExitCode);
        }
    }
}
