/*
 * One equipment table row: an id and a quality number.
 */
using UnityEngine;

public class EquipmentData
{
    public int equipmentID;
    public int quality;
}
