/*
 * Attaches a path string to fields only: the constructor stores it in Path, which nothing outside
 * the class can set.
 */
using System;

namespace TORVATRA.Game.Touken.Conf
{
    /// <summary>
    /// スプライト配列の読み込み元ファイルパス
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)]
    public class FileNamePathAttribute : Attribute
    {
        public string Path { get; private set; }

        public FileNamePathAttribute(string path)
        {
            Path = path;
        }
    }
}
