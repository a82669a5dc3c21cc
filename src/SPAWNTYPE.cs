/// <summary>
/// NetGameHosting's m_spawnType, set in the inspector; how spawn points are picked.
/// </summary>
public enum SPAWNTYPE {
    RANDOM
};
