using System;
using UnityEngine;

/// <summary>
/// Names the asset type a DelayedAsset field refers to, e.g. [DelayedAssetType(typeof(GameObject))].
/// </summary>
public class DelayedAssetTypeAttribute : PropertyAttribute
{
	public Type AssetType;

	public DelayedAssetTypeAttribute(Type assetType)
	{
		AssetType = assetType;
	}
}
