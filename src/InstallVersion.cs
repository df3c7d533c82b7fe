using System.Collections.Generic;
using UnityEngine;
using SUISS.Storage;


/// <summary>
/// Tracks the build number for the version of the game that the
/// user first installed.
/// </summary>
public class InstallVersion
{
    public const int VIDEO2_INITIAL_BUILD = 0;
	public const string StorageKey = "InstallVersion";
	public const string InstallBuildKey = "InstallBuild";
	public const string InstallVersionNameKey = "InstallVersionName";
	public const int UNKNOWN_BUILD_NO = -1;
	public const string UNKNOWN_VERSION_NAME = "?";

	#region Private flags
	/// <summary>
	/// Static, so the guard lasts for one app run and a second Initialise call in that run is
	/// ignored with a warning.
	/// </summary>
	static bool _initialised = false;
	#endregion

	/// <summary>
	/// Ensures that the install version is stored
	/// </summary>
	static public void Initialise( bool isnewinstall )
	{
		if ( _initialised )
		{
			Debug.LogWarning("Already initialised");
			return;
		}
		
		_initialised = true;
		
		Dictionary<string, object> installdata = Storage.Get( StorageLifecycle.Forever ).GetDictionary( StorageKey );
		
		// A new install overwrites any stored values with the current build and name.
		if ( isnewinstall )
		{
			Debug.Log("Install version: " + VersionNames.Name + " (" + VersionNames.Build + ")" );
			
			installdata[InstallBuildKey] = VersionNames.Build;
			installdata[InstallVersionNameKey] = VersionNames.Name;
		}
		else if ( !installdata.ContainsKey( InstallBuildKey ) || !installdata.ContainsKey( InstallVersionNameKey ) )
		{
			// This is (probably) legacy data, written by an earlier version, where we don't know the version information
			Debug.Log("Unknown install version" );
			
			// If either key is missing, both keys are overwritten, so a lone surviving build or
			// name is replaced by the unknown markers.
			installdata[InstallBuildKey] = UNKNOWN_BUILD_NO;
			installdata[InstallVersionNameKey] = UNKNOWN_VERSION_NAME;
		}
	}
	
	//////////////////////////////////////////////////////////////////////////////////////////////
	// Accessors

	/// <summary>
	/// Returns the build version number.
	/// </summary>
	public static int InstallBuild
	{
		get
		{
			Dictionary<string, object> installdata = Storage.Get( StorageLifecycle.Forever ).GetDictionary( StorageKey );
			
			if ( !installdata.ContainsKey( InstallBuildKey ) )
			{
				// This is (probably) legacy data, written by an earlier version, where we don't know the version information
				return UNKNOWN_BUILD_NO;
			}
			
			// The stored value must be a boxed int. Any other numeric type, such as a long, makes
			// this unboxing cast throw.
			return (int) installdata[InstallBuildKey];
		}
	}
	
	/// <summary>
	/// Returns the version name.
	/// </summary>
	public static string InstallVersionName
	{
		get
		{
			Dictionary<string, object> installdata = Storage.Get( StorageLifecycle.Forever ).GetDictionary( StorageKey );
			
			if ( !installdata.ContainsKey( InstallVersionNameKey ) )
			{
				// This is (probably) legacy data, written by an earlier version, where we don't know the version information
				return UNKNOWN_VERSION_NAME;
			}
			
			// A stored null is returned as null. A non-string value makes this cast throw.
			return (string) installdata[InstallVersionNameKey];
		}
	}
}
