/// <summary>
/// Where the skill prefabs of a hero and weapon family are: Prefab/Skill/&lt;hero&gt;/&lt;family&gt;/.
/// </summary>
public class ResourcePathFinder
{
    private static ResourcePathFinder _instance;
    public static ResourcePathFinder Instance
    {
        get
        {
            if (_instance == null)
                _instance = new ResourcePathFinder();
            return _instance;
        }
    }

    public string GetSkillPath(int characterCode, eWeaponType weaponType)
    {
        return "Prefab/Skill/" + (eCharacterCode)characterCode + "/" + EWeapon.ConvertWType_ToRootWT(weaponType) + "/";
    }
}
