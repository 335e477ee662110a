/*
 * Equipment table; unlike the lookups that read GameData, this one takes the table as an argument.
 */
using UnityEngine;
using System.Collections.Generic;

public class EquipmentPrototype
{
    public List<EquipmentData> equipments = new List<EquipmentData>();

    /// <summary>
    /// Returns the first row with that id, or null; pPrototype must not be null.
    /// </summary>
    public static EquipmentData getEquipmentPrototype(EquipmentPrototype pPrototype, int pEquipmentID)
    {
        return pPrototype.equipments.Find(e => e.equipmentID == pEquipmentID);
    }
}
