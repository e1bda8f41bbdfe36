/*
 * Converts bitmap files to JPEG at quality 100, either one file or every .bmp file in a folder.
 * Main calls CheckArguments first, which shows usage and ends the process when fewer than two
 * arguments are given. In folder mode Main creates the destination folder if needed, builds a .jpg
 * name for each source file and calls ConvertFile for each one. The static overwriteall flag is
 * set by the third argument or by answering "a" at a prompt, and once set, later ConvertFile calls
 * overwrite without asking.
 */
using System;
using System.IO;
using System.Drawing;
using System.Drawing.Imaging;

namespace BMP2JPG
{
    class Program
    {

        /// <summary>
        /// Shared by every ConvertFile call in a run and never reset, so answering "a" for one file
        /// stops the prompts for all later files.
        /// </summary>
        public static bool overwriteall;

        static void Main(string[] args)
        {

            // Must run before args[0] and args[1] are read: with fewer than two arguments it
            // exits, so the indexing below cannot go out of range.
            CheckArguments(args);

            string src = args[0];
            string dest = args[1];

            if (args.Length > 2)
            {
                // Only the word "overwrite", in any letter case, turns on blanket overwriting; any
                // other third argument is ignored.
                if (args[2].ToLowerInvariant() == "overwrite")
                {
                    overwriteall = true;
                }
            }

            // Any path that is not an existing directory, including one that does not exist at
            // all, is treated as a single file.
            if (Directory.Exists(src))
            {
                Console.WriteLine("Directory Found: {0}", src);

                if (!Directory.Exists(dest))
                {
                    try
                    {
                        Directory.CreateDirectory(dest);
                    }
                    catch
                    {
                        Console.WriteLine("Unable to create destination Directory {0}", dest);
                        // Exit code 1 ends the whole run before any file is converted.
                        System.Environment.Exit(1);
                    }
                }

                foreach (string srcfile in Directory.GetFiles(src, "*.bmp"))
                {
                    // GetFiles returns full paths, and only the file name survives
                    // GetFileNameWithoutExtension, so "C:\in\a.bmp" becomes dest + separator + "a.jpg".
                    ConvertFile(srcfile, dest + Path.DirectorySeparatorChar + Path.GetFileNameWithoutExtension(srcfile) + ".jpg");
                }
            }
            else
            {
                // In single-file mode dest is used exactly as given, so no .jpg extension is
                // added.
                ConvertFile(src, dest);
            }
                
            

        }

        public static void ConvertFile(string source, string destination)
        {
            // Starts as "n" so that, when no prompt is shown, only overwriteall or a missing
            // destination lets the conversion go ahead.
            string overwrite = "n";

            if (!File.Exists(source)) { Console.WriteLine("Input File not found! {0}", source); }
            Console.WriteLine("Converting {0}", source);
            if (File.Exists(destination) && overwriteall == false)
            {
                Console.WriteLine("The Destination File already exists! Overwrite? [Y]es, [N]o, [A]ll");
                // ReadLine returns null at the end of input; the ?. keeps that null, which matches
                // none of the answers and so counts as invalid.
                overwrite = Console.ReadLine()?.ToLower();
                if (overwrite == "a")
                {
                    overwriteall = true;
                } else if (overwrite != "y" && overwrite != "n")
                {
                    Console.WriteLine("Invalid input! Possible Answers: y, n or a!");
                    // An unrecognised answer, or none at the end of input, skips only this file; a
                    // folder run continues with the next one.
                    return;
                }
            }

            // The file is converted on "y", when the blanket flag is set (earlier, or by "a" just
            // now), or when no destination exists yet; a plain "n" matches none of these, and the
            // file is skipped without a message.
            if (overwrite == "y" || overwriteall == true || !File.Exists(destination))
            {
                try
                {
                    // Disposing the image releases the lock that FromFile holds on the source
                    // file.
                    using (Image picture = Image.FromFile(source))
                    {
                        EncoderParameters parameters = new EncoderParameters(1);
                        // Quality 100 is the top of the JPEG encoder's 0 to 100 scale.
                        parameters.Param[0] = new EncoderParameter(Encoder.Quality, 100L);
                        // The Save overload that takes encoder parameters needs an ImageCodecInfo,
                        // so the installed JPEG encoder is found by matching its format GUID.
                        picture.Save(destination, Array.Find(ImageCodecInfo.GetImageEncoders(), codec => codec.FormatID == ImageFormat.Jpeg.Guid), parameters);
                    }
                    Console.WriteLine("Successfully converted {0} to {1}", source, destination);
                }
                catch
                {
                    // Any load or save exception is reported and swallowed, so a folder run goes
                    // on with the next file.
                    Console.WriteLine("Failed to convert {0}", source);
                }
            }
        }

        /// <summary>
        /// Checks only the number of arguments; if it returns, at least two are present.
        /// </summary>
        public static void CheckArguments(string[] args)
        {
            if (args.Length < 2)
            {
                Console.WriteLine("-------------------------------------------------------------------------------");
                Console.WriteLine("  BMP2JPG   ::   Converts BMP to JPG (100% JPEG Quality only)    :: Version 1.0");
                Console.WriteLine("-------------------------------------------------------------------------------");
                Console.WriteLine("\n");
                Console.WriteLine("Started : " + DateTime.Now);
                Console.WriteLine("\n");
                Console.WriteLine("Converts BMP Files");
                Console.WriteLine("\n");
                Console.WriteLine("        Syntax :: BMP2JPG [Source Directory or File] [Destination Directory or File] [overwrite]");
                Console.WriteLine("\n");
                Console.WriteLine("::");
                Console.WriteLine(":: Examples");
                Console.WriteLine("::");
                Console.WriteLine("     BMP2JPG \"C:\\Temp\\My Bitmap.bmp\" \"C:\\Temp\\My JPEG File.jpg\"");
                Console.WriteLine("              Converts a single File");
                Console.WriteLine("\n");
                Console.WriteLine("     BMP2JPG \"C:\\Temp\\My BMP Folder\" \"C:\\Temp\\My JPEG Folder\"");
                Console.WriteLine("              Converts all Files found in \"C:\\Temp\\My BMP Folder\" to \"C:\\Temp\\My JPEG Folder\"");
                Console.WriteLine("\n");
                Console.WriteLine("     BMP2JPG \"C:\\Temp\\My BMP Folder\" \"C:\\Temp\\My JPEG Folder\" overwrite");
                Console.WriteLine("              Converts all Files found in \"C:\\Temp\\My BMP Folder\" to \"C:\\Temp\\My JPEG Folder\"");
                Console.WriteLine("              Overwrites Existing Files");
                Console.WriteLine("\n");

                Console.WriteLine("\n");
                Console.WriteLine("        Author :: Alex Miller, 2010 | http://www.author.example");
                Console.WriteLine("      Codename :: WIN32_ConvertBMP2JPG");

                // Showing the usage ends the process with exit code 0.
                System.Environment.Exit(0);
            }
        }


    }
}
