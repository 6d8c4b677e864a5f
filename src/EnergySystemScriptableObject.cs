/*
 * Asset, editable by designers, holding the energy cap, cost per play, energy from a drink and gem
 * price per energy unit.
 */
using System;
using UnityEngine;


[Serializable]
[CreateAssetMenu(fileName = "EnergySystemConfigData", menuName = "ScriptableObjects/EnergySystemConfigData", order = 9)]
public class EnergySystemScriptableObject : ScriptableObject
{
    public int maxEnergy = 30;
    public int playEnergyCost = 5;
    public int energyDrinkRegeneration = 10;
    public int gemPerEnergyUnit = 1;

}
