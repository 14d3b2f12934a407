using System;
using System.IO;
using Microsoft.Win32;
using Xunit;

// Windows Forms under Mono is not thread-safe.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace JeuDeTaquin.Tests
{
	/// <summary>
	/// Each test starts as on a new install: no options or best times in the registry, and a fresh
	/// working folder, where the licence record is kept under Mono. The README's test command
	/// gives the run a throwaway home, so the registry cleared here is not the user's.
	/// </summary>
	public abstract class FreshInstall
	{
		protected FreshInstall()
		{
			Registry.CurrentUser.DeleteSubKeyTree("Software\\Tortavio Software", false);
			string strFolder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
			Directory.CreateDirectory(strFolder);
			Environment.CurrentDirectory = strFolder;
		}
	}
}
