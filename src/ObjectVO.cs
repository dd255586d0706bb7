/*
 * Immutable id and transform values, all set once in the constructor.
 */
using UnityEngine;

public class ObjectVO
{
    public int Id { get; }
    public Vector3 Position { get; }
    public Vector3 Rotation { get; }
    public Vector3 Scale { get; }

    public ObjectVO(int Id, Vector3 Position, Vector3 Rotation, Vector3 Scale)
    {
        this.Id = Id;
        this.Position = Position;
        this.Rotation = Rotation;
        this.Scale = Scale;
    }
}
