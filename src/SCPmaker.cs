/*
 * Prepares and launches an external generator run. The file names of the generator and of a
 * starter program depend on the debug flag. The method writes a settings file named
 * DataConnectionCreator.txt into the temp folder and then starts the starter with a quoted
 * argument list. That list gives the application, a plant file name built from both mapping names
 * (mapping names A and B give "A-B-plant.txt"), both source mapping files, the settings file, the
 * generator path and the target SCP file name.
 */
using System.Diagnostics;
using System.IO;
using System.Runtime.CompilerServices;

namespace InterconnectMapper
{
    public static class SCPmaker
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void make(string mappingfilename_source1, string mappingfilename_source2, string mappingfilename1,string mappingfilename2, string application, string SCPfileName,bool DEBUGging, string applicationpath,string temppath)
        {
            string tempexefile;
            string starter;

            // When debugging, both programs are given as bare file names instead of full paths,
            // and nothing is copied.
            if (DEBUGging)
            {
                tempexefile = @"DataConnectionCreator.exe";
                starter = @"ClassLibrary_Starter.exe";
            }

            else
            {
                tempexefile = Path.Combine(temppath, "DataConnectionCreator.exe");
                // The generator is copied into the temp folder, overwriting any earlier copy, and
                // that copy's path is what the starter receives.
                File.Copy(Path.Combine(applicationpath, "DataConnectionCreator.exe"), tempexefile, true);
                starter = Path.Combine(applicationpath, "ClassLibrary_Starter.exe");
            }
                

            // The settings file is written and closed before Process.Start, so the starter is
            // started only after the complete file is on disk.
            StreamWriter settingsfile = new StreamWriter(Path.Combine(temppath, "DataConnectionCreator.txt"));

            // The value 3 is written alone as the first line, ahead of the Application line and
            // the two source lines.
            settingsfile.WriteLine(3.ToString());
            settingsfile.WriteLine("Application " + application);
            settingsfile.WriteLine("source " + mappingfilename1 + "-" + mappingfilename1);
            settingsfile.WriteLine("source " + mappingfilename2 + "-" + mappingfilename2);
            settingsfile.Flush();
            settingsfile.Close();



            // Each argument is quoted, so a name or path with spaces stays one argument. Process.Start
            // returns without waiting, so the generator keeps running after make returns.
            string argumentstring = "Application \"" + application + "\" \"" + mappingfilename1 + "-" + mappingfilename2 + "-" + "plant.txt" + "\" \"" +
                                         mappingfilename_source1 + "\" \"" + mappingfilename_source2 + "\" \"" + Path.Combine(temppath,"DataConnectionCreator.txt") + "\" \"" +
                                         tempexefile + "\" \"" + SCPfileName + "\" ";

            // start the starter
            Process.Start(starter, argumentstring);
        }
    }
}
