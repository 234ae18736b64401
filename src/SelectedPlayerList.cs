/*
 * Holds an int selectUnitNo and three PlayerParamModel lists, one each for unit1, unit2 and unit3.
 */
using System.Collections.Generic;
using UnityEngine;
/// <summary>
/// ユニットのオブジェクトを格納する用
/// </summary>
public class SelectedPlayerList
{
    public int selectUnitNo;
    public List<PlayerParamModel> unit1SelectedPlayerList;
    public List<PlayerParamModel> unit2SelectedPlayerList;
    public List<PlayerParamModel> unit3SelectedPlayerList;


}
