/*
 * Shared enums and two small interfaces for brush settings; System is imported for the Flags
 * attribute used by the bitwise enums.
 */
using System;

namespace Polybrush
{
    /// <summary>
    /// The values are powers of two, but the enum is not marked Flags, and FrontBack is its own
    /// value 4 rather than Back | Front (3).
    /// </summary>
    public enum Culling
    {
        Back = 1,
        Front = 2,
        FrontBack = 4
    }

    [Flags]
    public enum z_BrushMirror
    {
        None = 0,
        X = 1,
        Y = 2,
        Z = 4
    }

    /// <summary>
    /// Color and vector names share slots, so R and X both select index 0, through A and W at 3.
    /// </summary>
    public enum z_ComponentIndex
    {
        R = 0,
        X = 0,
        G = 1,
        Y = 1,
        B = 2,
        Z = 2,
        A = 3,
        W = 3
    }

    public enum z_ComponentIndexType
    {
        Vector = 0,
        Color = 1,
        Index = 2
    }

    public enum z_Direction
    {
        BrushNormal = 0,
        VertexNormal = 1,
        Up = 2,
        Right = 3,
        Forward = 4
    }

    public interface z_IHasDefault
    {
        void SetDefaultValues();
    }

    public interface z_IValid
    {
        bool IsValid { get; }
    }

    [Flags]
    public enum z_MeshChannel
    {
        /// <summary>
        /// Position shares 0 with Null, so a bitwise test for it always passes; All = 255 sets
        /// every low-byte bit.
        /// </summary>
        Null = 0,
        Position = 0,
        Normal = 1,
        Color = 2,
        Tangent = 4,
        UV0 = 8,
        UV2 = 16,
        UV3 = 32,
        UV4 = 64,
        All = 255
    }

    public enum z_MirrorCoordinateSpace
    {
        World = 0,
        Camera = 1
    }

    public enum z_ModelSource
    {
        Imported = 0,
        Asset = 1,
        Scene = 2,
        AdditionalVertexStreams = 3
    }

    public enum z_PaintMode
    {
        Brush = 0,
        Fill = 1,
        Flood = 2
    }

    public enum z_PlacementDirection
    {
        SurfaceNormal = 0,
        Up = 1,
        Down = 2,
        Left = 3,
        Right = 4,
        Forward = 5,
        Backward = 6
    }

    [Flags]
    public enum z_SelectionRenderState
    {
        None = 0,
        Wireframe = 1,
        Outline = 2
    }
}
