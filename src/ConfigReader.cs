/*
 * Turns a tab-separated text resource into a list of rows. The first line that is not blank and
 * not started with # or $ becomes the header. Each later such line becomes a dictionary from
 * header name to cell text, so every config class reads its columns by these names.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public static class ConfigReader
{
    public static List<Dictionary<string, string>> ReadConfigFile(string fileName)
    {
        string instr = Resources.Load(fileName).ToString();
        string[] rAll;
        // A file that starts with \r\n fails the > 0 test and is split on \n alone; any leftover
        // \r is then removed by Trim and TrimEnd.
        if (instr.IndexOf("\r\n") > 0)
        {
            rAll = instr.Split(new string[] { "\r\n" }, StringSplitOptions.None);
        }
        else
        {
            rAll = instr.Split(new string[] { "\n" }, StringSplitOptions.None);
        }
        List<Dictionary<string, string>> sResult = new List<Dictionary<string, string>>();

        string[] runLines = new string[] { };
        int count = rAll.Length;
        for (int i = 0; i < count; i++)
        {
            string data = rAll[i];
            string data2 = data.Trim();
            // Lines starting with # or $ are comments; a line of only spaces and tabs has no
            // effective characters and is skipped too.
            if (!data2.StartsWith("#") && !data2.StartsWith("$") && CkeckEffectiveCharNum(data2) > 0)
            {
                if (runLines.Length == 0)
                    runLines = data2.Split(new string[] { "\t" }, StringSplitOptions.None);
                else
                {
                    Dictionary<string, string> sTmpConfig = new Dictionary<string, string>();
                    // Only the end is trimmed, so an empty first cell keeps every cell in its column.
                    string[] sParams = data.TrimEnd().Split(new string[] { "\t" }, StringSplitOptions.None);

                    for (int index = 0; index < runLines.Length; index++)
                    {
                        // Short rows are padded: with header ID, Name, Point and the line
                        // "3\tFoo", Point gets an empty string; cells past the header's width are
                        // dropped.
                        if (index < sParams.Length)
                        {
                            // Escape sequences written in a cell, such as \t, become the real
                            // characters; an invalid escape throws.
                            string str1 = System.Text.RegularExpressions.Regex.Unescape(sParams[index]);
                            // A header that repeats a column name makes Add throw
                            // ArgumentException.
                            sTmpConfig.Add(runLines[index], str1);
                        }
                        else
                        {
                            sTmpConfig.Add(runLines[index], string.Empty);
                        }
                    }
                    sResult.Add(sTmpConfig);
                }
            }
        }
        return sResult;
    }

    // 检查行中的有效文本多少
    private static int CkeckEffectiveCharNum(string str)
    {
        byte[] array = System.Text.Encoding.UTF8.GetBytes(str); // 取得字符串的字节数组
        int iCount = 0;                               // 初始化计数器
        for (int i = 0; i < array.Length; i++)        // 循环取得每一个字符
        {
            if (array[i] != 9 && array[i] != 32) // 判断字符是否为空格或Tab
            {
                iCount++;                             // 为非空格或Tab字符有效字符
            }
        }
        return iCount; // 返回行中的有效文本字符数量
    }
}
