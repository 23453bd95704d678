/*
 * Serializable list of games, each with a name, an image and separate Android and iOS addresses.
 */
using System.Collections.Generic;
using CielaSpike;
using system;

[System.Serializable]
public class TableContext_Games
{
    public class Games_Node
    {
        public string name;
        public string image;
        public string aos_address;
        public string ios_address;
    }

    public List<Games_Node> games = new List<Games_Node>();
}
