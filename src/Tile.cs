/*
 * Plain data record for one board cell: coordinates, id, count, position and its Block.
 */
using UnityEngine;

public class Tile
{
    public int X { get; set; }
    public int Y { get; set; }

    public int Id { get; set; }
    public int Count { get; set; }

    public Vector2 Position { get; set; }
    public Block Block { get; set; }
}
