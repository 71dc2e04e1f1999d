/*
 * Derives a build timestamp from the executing assembly version: Build counts whole days from a
 * fixed start date, and Revision counts two-second steps.
 */
using System;
using System.Reflection;

public class BuildDate { 

	public static Version Version() { 
		return Assembly.GetExecutingAssembly().GetName().Version;
	}  
	public static DateTime Date() { 
		Version version = Version();
		DateTime start = new DateTime(2000, 1, 1, 0, 0, 0);
		TimeSpan span = new TimeSpan(version.Build, 0, 0, version.Revision * 2);
		return start.Add(span);
	}  
	public static String ToString() {
		return Date().ToString("g");
	}
}
