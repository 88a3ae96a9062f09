namespace A
{
    /// <summary>
    /// The kind of an editor of the project (its EditorType).
    /// </summary>
    internal enum EditorKind
    {
        A,
        C,
        D,
        E,
        F,
        G,
        H,
        I,
        J,
        K,
        M,
        QUJ,
        Dll,
        Model3D,
        SurfaceMarkingEditor,
        B
    }
}
