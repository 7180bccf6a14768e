/*
 * Static helpers: BinaryFormatter round-trips of objects through byte arrays, Unix timestamp and
 * unit conversions, substring and decimal-string formatting, Base64, and a weighted random pick.
 * The helpers share no state, apart from the random generator that RandomUtil<T> holds for each
 * element type.
 */
using System;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using System.Collections.Generic;

namespace PelbeLor.Library
{
    /// <summary>
    /// 직렬화/역직렬화 유틸 클래스
    /// </summary>
    public class BinaryUtil<T>
    {
        /// <summary>
        /// The object must be serializable; formatter exceptions propagate here, unlike in
        /// Deserialize.
        /// </summary>
        public static byte[] Serialize(T obj)
        {
            byte[] result;

            using( MemoryStream memoryStream = new MemoryStream() )
            {
                BinaryFormatter formatter = new BinaryFormatter();
                formatter.Serialize(memoryStream, obj);
                memoryStream.Position = 0;
                
                result = new byte[memoryStream.Length];
                memoryStream.Read(result, 0, result.Length);

                memoryStream.Close();
            }
            
            return result;
        }

        /// <summary>
        /// Any failure, including corrupt bytes, a failed cast or null input, yields default(T)
        /// instead of an exception, so callers cannot tell failure from a stored default.
        /// </summary>
        public static T Deserialize(byte[] bytes)
        {
            try
            {
                T result = default(T);
                using (MemoryStream memoryStream = new MemoryStream())
                {
                    memoryStream.Write(bytes, 0, bytes.Length);
                    memoryStream.Position = 0;

                    BinaryFormatter formatter = new BinaryFormatter();
                    result = (T)formatter.Deserialize(memoryStream);
                }
                return result;
            }
            catch
            {
                return default(T);
            }
        }
    }
}

namespace PelbeLor.Library
{
    public class Utility
    {
        public static System.DateTime ConvertFromUnixTimestamp(int timestamp)
        {
            // The epoch has no DateTimeKind, so the result has Unspecified kind; negative
            // timestamps give dates before 1970.
            return new System.DateTime(1970, 1, 1, 0, 0, 0, 0).AddSeconds(timestamp);
        }

        public static int ConvertToUnixTimestamp(System.DateTime date)
        {
            System.DateTime epoch = new System.DateTime(1970, 1, 1, 0, 0, 0, 0);
            // The cast truncates fractional seconds toward zero, and a local-time DateTime is used
            // without conversion to UTC.
            return (int)(date - epoch).TotalSeconds;
        }

        public static float SecondToMilliSecond(float second)
        {
            return second * 1000.0f;
        }

        public static string SafeSubString(string target, int position, int length)
        {
            // Only the end is clamped, e.g. ("abcdef", 4, 5) returns "ef"; a negative position or
            // a position past the end still throws.
            if (position + length > target.Length)
            {
                return target.Substring(position);
            }

            return target.Substring(position, length);
        }

        public static string FloatString(float value, int digit)
        {
            // Each digit is truncated, not rounded: FloatString(12.345f, 2) gives "12.34", and
            // digit 0 gives "12." with a trailing dot.
            string result = ((int)value).ToString() + ".";
            float remains = value - (int)value;

            for (int i = 0; i < digit; ++i)
            {
                remains *= 10;
                result += ((int)remains).ToString();
                remains -= (int)remains;
            }

            return result;
        }

        public static string BytesToBase64String(byte[] bytes)
        {
            return Convert.ToBase64String(bytes);
        }

        public static byte[] Base64StringToBytes(string str)
        {
            return Convert.FromBase64String(str);
        }
    }

    /// <summary>
    /// 랜덤 특화 유틸 클래스
    /// </summary>
    public class RandomUtil<T>
    {
        private static System.Random m_rand = new System.Random();

        /// <summary>
        /// 각각의 아이템이 등장할 확률을 리스트로 입력하면, 결과를 반환한다.
        /// </summary>
        public static T GenerateProbResult(List<KeyValuePair<T, int>> probList)
        {
            // Next(sum) throws on a negative total; with sum 0 it returns 0, no entry matches, and
            // default(T) is returned.
            int sum = 0;
            foreach (KeyValuePair<T, int> kv in probList)
            {
                sum += kv.Value;
            }

            // One generator serves every call, so draws in quick succession stay independent.
            int roulat = m_rand.Next(sum);

            int accumulate = 0;
            // Each key owns the range from the previous total up to that total plus its weight;
            // with A:1 and B:3, a roll of 0 picks A and 1 to 3 pick B, so B wins 75% of the time.
            foreach (KeyValuePair<T, int> kv in probList)
            {
                accumulate += kv.Value;
                if (roulat < accumulate)
                {
                    return kv.Key;
                }
            }

            return default(T);
        }
    }
}
