/*
 * Random helpers for vectors, colors, planar positions and numeric ranges. Most draw from one
 * lazily created System.Random, shared through the static Randomisation property and seeded from
 * the current clock ticks. The two RandomRangeObscure overloads use UnityEngine.Random instead, so
 * they follow Unity's own seed.
 */
using System;
using CaltaLia;
using UnityEngine;

namespace Valmevia
{
    /// <summary>
    /// 随机辅助类
    /// </summary>
    public class RandomHelper
    {
        /// <summary>
        /// 随机生态变化的时间间隔
        /// </summary>
        private const float kRegenerateInterval = 0f;

        /// <summary>
        /// 随机类
        /// </summary>
        private static System.Random randomisation;

        /// <summary>
        /// 最后随机生成的时间
        /// </summary>
        private static float lastGenerateTime;

        /// <summary>
        /// 获取随机类
        /// </summary>
        public static System.Random Randomisation
        {
            get
            {
                // Created on first use only; later calls share the same generator and its
                // sequence.
                if (randomisation == null)
                {
                    lastGenerateTime = Time.realtimeSinceStartup;
                    randomisation = CreateRandom();
                }
                return randomisation;
            }
        }

        /// <summary>
        /// 创建随机生成器
        /// </summary>
        /// <returns></returns>
        public static System.Random CreateRandom()
        {
            long ticks = DateTime.Now.Ticks;
            // Folds the 64-bit tick count into an int by OR-ing its low and high 32-bit halves.
            int seed = (int)(ticks & 0xffffffffL) | (int)(ticks >> 32);
            return new System.Random(seed);
        }

        public static Vector3 RandomVector(Vector3 min, Vector3 max)
        {
            // Each component falls in [min, max) for that axis, through the float Range below.
            return RandomVector(max - min) + min;
        }

        /// <summary>
        /// 随机向量
        /// </summary>
        /// <param name="dirVector3"></param>
        /// <returns></returns>
        private static Vector3 RandomVector(Vector3 dirVector3)
        {
            return new Vector3(Range(0.0f, dirVector3.x), Range(0.0f, dirVector3.y), Range(0.0f, dirVector3.z));
        }

        /// <summary>
        /// 随机int范围(防止出入数据是max在前min在后)
        /// </summary>
        /// <param name="obscureBorder0"></param>
        /// <param name="obscureBorder1"></param>
        /// <returns></returns>
        public static int RandomRangeObscure(int obscureBorder0, int obscureBorder1)
        {
            // Equal borders return that value directly. Otherwise the borders are put in order,
            // and Unity's int Range excludes the larger one: (5, 2) yields 2, 3 or 4.
            if (obscureBorder0 == obscureBorder1)
                return obscureBorder0;
            if (obscureBorder0 < obscureBorder1)
                return UnityEngine.Random.Range(obscureBorder0, obscureBorder1);
            return UnityEngine.Random.Range(obscureBorder1, obscureBorder0);
        }

        /// <summary>
        /// 随机float范围(防止出入数据是max在前min在后)
        /// </summary>
        /// <param name="obscureBorder0"></param>
        /// <param name="obscureBorder1"></param>
        /// <returns></returns>
        public static float RandomRangeObscure(float obscureBorder0, float obscureBorder1)
        {
            // Unlike the int overload, Unity's float Range can return either border.
            if (obscureBorder0.Equals(obscureBorder1))
                return obscureBorder0;
            if (obscureBorder0 < obscureBorder1)
                return UnityEngine.Random.Range(obscureBorder0, obscureBorder1);
            return UnityEngine.Random.Range(obscureBorder1, obscureBorder0);
        }

        /// <summary>
        /// 创建Alpha随机颜色
        /// </summary>
        /// <returns></returns>
        public static Color RandomAlphaColor()
        {
            byte[] bytes = new byte[4];
            Randomisation.NextBytes(bytes);
            return new Color32(bytes[0], bytes[1], bytes[2], bytes[3]);
        }

        public static Vector3 RandomPlanarPosition(Vector3 center, float radius)
        {
            // All inverted radii are assumed to be null spheres.
            if (radius <= 0.0f)
                return center;
            
            Vector3 res = new Vector3(center.x, center.y, center.z);
            res += RandomPlanarDirection() * Range(0.0f, radius);

            return res;

        }

        public static Vector3 RandomPlanarDirection()
        {
            // Range(0, 360) resolves to the int overload, so the angle is a whole degree from 0 to
            // 359.
            return Quaternion.AngleAxis(Range(0, 360), Vector3.up) * Vector3.forward;
        }

        /// <summary>
        /// 生成随机颜色
        /// </summary>
        /// <returns></returns>
        public static Color RandomColor()
        {
            byte[] bytes = new byte[4];
            Randomisation.NextBytes(bytes);
            return new Color32(bytes[0], bytes[1], bytes[2], 255);
        }

        /// <summary>
        /// 生成随机颜色
        /// </summary>
        /// <param name="alpha"></param>
        /// <returns></returns>
        public static Color RandomColor(int alpha)
        {
            byte[] bytes = new byte[3];
            Randomisation.NextBytes(bytes);
            // alpha is clamped before the cast: 300 becomes 255 and -5 becomes 0.
            return new Color32(bytes[0], bytes[1], bytes[2], (byte)Mathf.Clamp(alpha, 0, 255));
        }

        /// <summary>
        /// 随机范围
        /// </summary>
        /// <param name="min"></param>
        /// <param name="max"></param>
        /// <returns></returns>
        public static float Range(float min, float max)
        {
            // NextDouble is in [0, 1), so the result is in [min, max); with min greater than max,
            // it lies in (max, min].
            return (float)Randomisation.NextDouble() * (max - min) + min;
        }

        /// <summary>
        /// 随机范围
        /// </summary>
        /// <param name="min"></param>
        /// <param name="max"></param>
        /// <returns></returns>
        public static int Range(int min, int max)
        {
            // max is exclusive, so Range(1, 100) gives 1..99; System.Random throws
            // ArgumentOutOfRangeException when min exceeds max.
            return Randomisation.Next(min, max);
        }
    }
}
