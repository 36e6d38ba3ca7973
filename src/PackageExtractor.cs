/*
 * Unpacks a package zip into one shared folder and reads the product identifiers from its
 * Qualify_input.txt, keeping the folder path and the identifiers in static fields. Every getter
 * derives from that state, so it describes only the most recent UnpackageAndGuts call, and callers
 * must read what they need before the next call replaces it.
 */
using System;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text.RegularExpressions;
namespace InterconnectMapper
{
	internal static class PackageExtractor
	{
		/// <summary>
		/// Root of the unpacked package; every path getter combines its subpath with this value.
		/// </summary>
		public static string FlovParnm_path;
		private static string productFamilyDescrS;
		private static string databaseNameS;
		private static string deviceRevisionS;
		private static string ProjectReleaseS;
		
		/// <summary>
		/// Returns "" on success, otherwise an error text: a fixed message when Qualify_input.txt
		/// or one of productFamilyDescr, databaseName and deviceRevision is missing, or the
		/// exception text for any failure, such as a zip that cannot be extracted. ProjectRelease
		/// is read but not required.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public static string UnpackageAndGuts(string zipFilename, string destDirPath_, bool overwrite_)
		{
			try
			{
				FlovParnm_path = destDirPath_;
				// The identifiers describe only this package, so a key it lacks stays empty.
				productFamilyDescrS = databaseNameS = deviceRevisionS = ProjectReleaseS = "";
				// Without overwrite, an existing folder is kept, and extraction throws if a file
				// it would write already exists; that becomes the returned error text.
				if(overwrite_ && Directory.Exists(FlovParnm_path))
					Directory.Delete(FlovParnm_path, true);
				ZipFile.ExtractToDirectory(zipFilename, FlovParnm_path);
				string fn = Path.Combine(FlovParnm_path, "unpacked_config_files/Qualify_input.txt");
				if(!File.Exists(fn))
					return "Could not find production family, database, and/or device revision";
				StreamReader file = new StreamReader(System.IO.File.OpenRead(fn));
				while(!file.EndOfStream)
				{
					// Only lines with exactly two space-separated words count as key and value,
					// e.g. "databaseName plantdb" sets databaseNameS; a repeated key keeps its
					// last value.
					string[] strs = file.ReadLine().Trim().Split(new char[]{' '}, StringSplitOptions.RemoveEmptyEntries);
					if(strs.Count() == 2)
					{
						if(strs[0] == "productFamilyDescr")
							productFamilyDescrS = strs[1];
						if(strs[0] == "databaseName")
							databaseNameS = strs[1];
						if(strs[0] == "deviceRevision")
							deviceRevisionS = strs[1];
						if(strs[0] == "ProjectRelease")
							ProjectReleaseS = strs[1];
					}
				}
				file.Close();
				if(productFamilyDescrS == "" || databaseNameS == "" || deviceRevisionS == "")
					return "Could not find production family, database, and/or device revision";
			}
			catch(Exception e)
			{
				return e.ToString();
			}
			return "";
		}
		
		[MethodImpl(MethodImplOptions.NoInlining)]
		public static string Get_FLOV_PARNM_path()
		{
			return FlovParnm_path;
		}
		
		[MethodImpl(MethodImplOptions.NoInlining)]
		public static string Get_ConfigFiles_path()
		{
			return Path.Combine(FlovParnm_path, "unpacked_config_files");
		}
		
		[MethodImpl(MethodImplOptions.NoInlining)]
		public static string Get_ProjectRelease_path()
		{
			return Path.Combine(FlovParnm_path, "unpacked_config_files/PROJECT_RELEASE");
		}
		
		[MethodImpl(MethodImplOptions.NoInlining)]
		public static string Get_Qualify_input_path()
		{
			return Path.Combine(FlovParnm_path, "unpacked_config_files/Qualify_input.txt");
		}
		
		[MethodImpl(MethodImplOptions.NoInlining)]
		public static string Get_Texts_path()
		{
			return Path.Combine(FlovParnm_path, "unpacked_config_files/texts");
		}
		
		[MethodImpl(MethodImplOptions.NoInlining)]
		public static string Get_SpecificationXML_path()
		{
			return Path.Combine(FlovParnm_path, "unpacked_config_files/rsbd_files/bd_files/SpecificationXML.XML");
		}
		
		[MethodImpl(MethodImplOptions.NoInlining)]
		public static string Get_productFamilyDescr()
		{
			return productFamilyDescrS;
		}
		
		[MethodImpl(MethodImplOptions.NoInlining)]
		public static string Get_databaseName()
		{
			return databaseNameS;
		}
		
		[MethodImpl(MethodImplOptions.NoInlining)]
		public static string Get_deviceRevision()
		{
			return deviceRevisionS;
		}
		
		[MethodImpl(MethodImplOptions.NoInlining)]
		public static string Get_ProjectRelease()
		{
			return ProjectReleaseS;
		}
		
		/// <summary>
		/// The unpacked package holds a folder named like "unpacked_Order12_V1_2_3": order 12,
		/// version "1.2.3". Without such a folder both are empty.
		/// </summary>
		private static Match OrderAndVersion()
		{
			Regex re = new Regex(@"^unpacked_Order(\d+)_V(\d+_\d+_\d+)$");
			// Needs FlovParnm_path set by an earlier extraction; the first matching folder found
			// is used.
			foreach (string dir in Directory.GetDirectories(FlovParnm_path))
			{
				Match m = re.Match(Path.GetFileName(dir));
				if (m.Success)
					return m;
			}
			return Match.Empty;
		}

		/// <summary>
		/// Empty when no matching folder exists.
		/// </summary>
		public static string GetOrderNumber()
		{
			return OrderAndVersion().Groups[1].Value;
		}

		public static string GetVersion()
		{
			return OrderAndVersion().Groups[2].Value.Replace('_', '.');
		}

		/// <summary>
		/// Starts every field at "" so the getters return empty strings, not null, before any
		/// extraction.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		static PackageExtractor()
		{
			FlovParnm_path = "";
			productFamilyDescrS = "";
			databaseNameS = "";
			deviceRevisionS = "";
			ProjectReleaseS = "";
		}
	}
}
