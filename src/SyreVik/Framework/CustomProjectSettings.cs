namespace SyreVik.Framework
{
    using UnityEngine;

	/// <summary>
	/// Project settings asset loaded from Resources by name; a fresh in-memory default is used when
	/// the asset is missing.
	/// </summary>
	[System.Serializable]
	public class CustomProjectSettings : ScriptableObject
	{
		#region Store InternalValue

		/// <summary> The name of the asset. For example " ProjectManager.asset "</summary>
		private const string settingsAssetName = "CustomProjectSettings";
		
		/// <summary> The name of the folder </summary>
		private const string settingsPath = "Resources";
		
		/// <summary> asset extension </summary>
		private const string settingsAssetExtension = ".asset";

		#endregion

		/// <summary> Intantce the singlton </summary>
		private static CustomProjectSettings instance;

		[SerializeField] // Allow the serializator to serialize the variable when you script it.
		private string _loadingPanelPath = "";

		public static string LoadingPanelPath
		{
			get { return Instance._loadingPanelPath; }
			set
			{
				// The editor is marked dirty only on a real change.
				if (Instance._loadingPanelPath != value)
				{
					Instance._loadingPanelPath = value;
					DirtyEditor();
				}
			}
		}

		/// <summary> Singlton </summary>
		private static CustomProjectSettings Instance
		{
			get
			{
				// If instance is null, try to load the Assets from path.
				if (instance == null)
				{
					// The result of a failed load is not cached as missing. The in-memory default
					// is cached instead, so edits to it are not saved to any asset.
					instance = Resources.Load(settingsAssetName) as CustomProjectSettings;
					if (instance == null)
					{
						instance = ScriptableObject.CreateInstance<CustomProjectSettings>();
					}
				}
				return instance;
			}
		}

		private static void DirtyEditor()
		{
		}
	}

}
