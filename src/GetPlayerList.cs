/*
 * Holds a list of player parameter records in one public field.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class GetPlayerList
{
    public List<PlayerParamModel> getPlayerList;
}
