using System.Collections.Generic;

/// <summary>
/// Another player's uploaded team, as the friend battle fights it: their leader and unit 3.
/// </summary>
[System.Serializable]
public class FrendData
{
    public PlayerParamModel mainPlayer;
    public List<PlayerParamModel> teamPlayerList;
}
