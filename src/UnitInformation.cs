/*
 * Runtime copy of a unit's LifeMax and Visual, taken from its UnitData at construction, so changes
 * made here do not touch the asset. Only subclasses can construct it, and they reach the source
 * data through UnitData.
 */
using System;
using UnityEngine;

[Serializable]
public class UnitInformation
{
    public string Name;

    private readonly UnitData _unitData;
    private float _lifeMax;
    private ResourcesFightVisual _resourcesFightVisual;

    protected UnitInformation(UnitData unitData)
    {
        this._unitData = unitData;
        LifeMax = _unitData.LifeMax;
        Visual = _unitData.Visual;
    }

    protected UnitData UnitData
    {
        get { return _unitData; }
    }

    public float LifeMax
    {
        get { return _lifeMax; }
        set { _lifeMax = value; }
    }

    public ResourcesFightVisual Visual
    {
        get { return _resourcesFightVisual; }
        set { _resourcesFightVisual = value; }
    }
}
