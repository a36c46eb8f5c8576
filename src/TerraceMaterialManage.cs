/*
 * Holds the shared materials for the Security, Obstacle and Smashed platform types and recolours
 * them from hex strings. The first call to setMatericalColor loads the three materials from
 * Resources, and every call sets their colours. Because the loaded assets themselves are changed,
 * every renderer that uses them changes colour at once. getMaterial needs setMatericalColor to
 * have run first, because the dictionary is null until then.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Globalization;

public class TerraceMaterialManage : BaseManage<TerraceMaterialManage> {

    /// <summary> 关卡上各个类型的物体对应的材质 </summary>
    Dictionary<TerraceType, Material> materialDic;


    public Material getMaterial(TerraceType type)
    {
        return materialDic[type];
    }

    /// <summary> 设置关卡中各个类型的物体的材质颜色</summary>
    public void setMatericalColor(string obstacleColor, string obstacleHDR, string securityHDR, string smashedColor)
    {
         
        if(materialDic == null)
        {
            materialDic = new Dictionary<TerraceType, Material>();

            Material material = Resources.Load<Material>("Materials/security");
            materialDic.Add(TerraceType.Security, material);

            material = Resources.Load<Material>("Materials/obstacle");
            materialDic.Add(TerraceType.Obstacle, material);

            material = Resources.Load<Material>("Materials/smashed");
            materialDic.Add(TerraceType.Smashed, material);
        }

        materialDic[TerraceType.Obstacle].SetColor("_Color", returnColorFromString(obstacleColor));
        materialDic[TerraceType.Obstacle].SetColor("_EmissionColor", returnColorFromString(obstacleHDR));

        // Security keeps its base colour; only its emission changes.
        materialDic[TerraceType.Security].SetColor("_EmissionColor", returnColorFromString(securityHDR));

        materialDic[TerraceType.Smashed].SetColor("_Color", returnColorFromString(smashedColor));
        materialDic[TerraceType.Smashed].SetColor("_EmissionColor", returnColorFromString(smashedColor));
    }

    Color returnColorFromString(string hex)
    {
        // Reads the first six characters as RRGGBB with no leading '#'. For example, "FF8000"
        // gives r 255, g 128 and b 0, so Color(1, 0.502, 0). Alpha is always 1, and text that is
        // shorter or not hex throws.
        string rs = hex.Substring(0, 2);
        string gs = hex.Substring(2, 2);
        string bs = hex.Substring(4, 2);
        byte r = byte.Parse(rs, NumberStyles.HexNumber);
        byte g = byte.Parse(gs, NumberStyles.HexNumber);
        byte b = byte.Parse(bs, NumberStyles.HexNumber);

        float rH = r / 255f;
        float gH = g / 255f;
        float bH = b / 255f;

        return new Color(rH, gH, bH);
    }

}
