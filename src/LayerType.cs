/// <summary>
/// Unity layer numbers the code sets by name; cast to int where a layer is expected.
/// </summary>
public enum LayerType
{
    /// <summary>
    /// Models shown by the UI's preview cameras; the sight and muzzle part previews use the same 12.
    /// </summary>
    InGameUI3D = 12,
}
