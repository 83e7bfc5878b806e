/*
 * Collects small static helpers that share no state: angles between points, 2D rotation, parsing
 * of RRGGBBAA colour strings, vector conversions, a recursive child search that reaches inactive
 * objects, and conversion from world to centred UI coordinates.
 */
using System;
using UnityEngine;

namespace OBTETIA.Util
{
    /// <summary>
    /// 工具: 角度, 向量, 颜色, 子物体查找, 坐标转换
    /// </summary>
    public static class Tools
    {
        /// <summary>
        /// from 指向 to 的角度, 顺时针为正: 0 向右, 90 向下, -90 向上, 范围 (-180, 180]
        /// </summary>
        public static float Angle_360(Vector3 from, Vector3 to)
        {
            return Angle_360(to - from);
        }

        public static float Angle_360(Vector3 dir)
        {
            // Atan2 is negated so the angle grows clockwise: direction (0, -1) gives 90 and (0, 1)
            // gives -90.
            return -(float)Math.Atan2(dir.y, dir.x) * Mathf.Rad2Deg;
        }

        /// <summary>
        /// from 指向 to 的逆时针角度加 180: 向右 180, 向上 270, 向下 90, 范围 [0, 360]
        /// </summary>
        public static float Angle_360_2(Vector3 from, Vector3 to)
        {
            // Shifts Atan2's range by 180: direction (1, 0) gives 180, (-1, 0) gives 360 and (0,
            // -1) gives 90.
            return (float)Math.Atan2(to.y - from.y, to.x - from.x) * Mathf.Rad2Deg + 180f;
        }

        /// <summary>
        /// 二维向量逆时针旋转 degrees 度
        /// </summary>
        public static Vector2 V2RotateAround(Vector2 v, float degrees)
        {
            double rad = degrees * Math.PI / 180.0;
            float cos = (float)Math.Cos(rad);
            float sin = (float)Math.Sin(rad);
            // Applies the rotation matrix, so (1, 0) rotated by 90 gives about (0, 1).
            return new Vector2(v.x * cos - v.y * sin, v.x * sin + v.y * cos);
        }

        /// <summary>
        /// "RRGGBBAA" 转为颜色
        /// </summary>
        public static Color HexToColor(this string hex)
        {
            // Needs at least eight hex digits with no leading #, and shorter strings throw; each
            // pair becomes 0..1, so 80 gives about 0.502.
            float r = Convert.ToByte(hex.Substring(0, 2), 16) / 255f;
            float g = Convert.ToByte(hex.Substring(2, 2), 16) / 255f;
            float b = Convert.ToByte(hex.Substring(4, 2), 16) / 255f;
            float a = Convert.ToByte(hex.Substring(6, 2), 16) / 255f;
            return new Color(r, g, b, a);
        }

        public static Vector2 Vector3ToVector2(this Vector3 v)
        {
            return new Vector2(v.x, v.y);
        }

        public static Vector3 Vector2ToVector3(Vector2 v)
        {
            return new Vector3(v.x, v.y, 0);
        }

        public static double ConvertDegreesToRadians(this float degrees)
        {
            return degrees * Math.PI / 180.0;
        }

        /// <summary>
        /// 按名字递归查找子物体, 包括未激活的
        /// </summary>
        public static GameObject FindHideChildGameObject(GameObject root, string name)
        {
            // Depth-first: a child's whole subtree is searched before its next sibling, the first
            // match wins, and the root itself is not compared.
            foreach (Transform child in root.transform)
            {
                if (child.name == name)
                {
                    return child.gameObject;
                }
                GameObject found = FindHideChildGameObject(child.gameObject, name);
                if (found != null)
                {
                    return found;
                }
            }
            return null;
        }

        /// <summary>
        /// 世界坐标转为以屏幕中心为原点的 UGUI 坐标
        /// </summary>
        public static Vector3 ChangeWorldSpaceToUGUISpace(Vector3 worldPos)
        {
            Vector3 screenPos = Camera.main.WorldToScreenPoint(worldPos);
            // Subtracts half the screen from the screen point, so on 1920x1080 a world point at
            // the screen centre gives (0, 0) and one at the top-right corner gives (960, 540);
            // depth is dropped.
            return new Vector3(screenPos.x - Screen.width / 2f, screenPos.y - Screen.height / 2f, 0);
        }
    }
}
