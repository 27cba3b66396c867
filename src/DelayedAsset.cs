using System;
using UnityEngine;

/// <summary>
/// A serialized reference to an asset under a Resources folder that is only loaded when asked
/// for, so a scene holding it does not load the asset with it. ResourcesManager matches AssetName
/// with enum member names.
/// </summary>
[Serializable]
public class DelayedAsset
{
	/// <summary>
	/// The asset's file name without folder or extension.
	/// </summary>
	public string AssetName;

	/// <summary>
	/// The path given to Resources.Load: relative to a Resources folder, without extension.
	/// </summary>
	public string AssetPath;

	[NonSerialized]
	private UnityEngine.Object m_asset;

	/// <summary>
	/// A reference to an asset that is already loaded, such as one made at run time with no file
	/// under a Resources folder; Load returns it until Unload.
	/// </summary>
	public DelayedAsset(UnityEngine.Object asset)
	{
		AssetName = asset.name;
		m_asset = asset;
	}

	/// <summary>
	/// Loads the asset the first time and returns the same object afterwards, until Unload.
	/// </summary>
	public UnityEngine.Object Load()
	{
		if (m_asset == null)
		{
			m_asset = Resources.Load(AssetPath);
		}
		return m_asset;
	}

	/// <summary>
	/// Loads the asset for callers that wait on a request; the load is done by the time it
	/// returns, so IsDone is already true.
	/// </summary>
	public DelayedAssetRequest LoadAsync()
	{
		return new DelayedAssetRequest(Load());
	}

	/// <summary>
	/// Drops the loaded asset; instances already made from it stay alive.
	/// </summary>
	public void Unload()
	{
		m_asset = null;
	}
}

/// <summary>
/// The load of a DelayedAsset: IsDone tells when Asset holds the loaded object.
/// </summary>
public class DelayedAssetRequest
{
	public UnityEngine.Object Asset { get; private set; }

	public bool IsDone { get; private set; }

	public DelayedAssetRequest(UnityEngine.Object asset)
	{
		Asset = asset;
		IsDone = true;
	}
}
