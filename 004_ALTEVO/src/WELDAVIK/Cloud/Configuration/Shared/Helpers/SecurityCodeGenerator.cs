/*
 * Builds a six-digit code from the current UTC date only, so every call on the same UTC day
 * returns the same code.
 */
using System;
using System.Collections.Generic;

namespace WELDAVIK.Cloud.Configuration.Shared.Helpers
{
    public static class SecurityCodeGenerator
    {
        public static string Generate()
        {
            List<string> commands = new List<string>();
            DateTime now = DateTime.UtcNow.Date;
            string nowString = now.ToString("yyMMdd");
            int nowDayOfWeek = (int)now.DayOfWeek;

            // Adds the day of week to the year's last digit and keeps the ones digit: 8 plus 6
            // gives "14", then "4".
            commands.Add(((int.Parse(nowString.Substring(1, 1)) + nowDayOfWeek).ToString("00")).Substring(1, 1));
            commands.Add(nowString.Substring(2, 1));
            commands.Add(nowString.Substring(5, 1));
            commands.Add(nowString.Substring(3, 1));
            commands.Add(nowString.Substring(4, 1));

            // The value day of week plus 3 goes in at index day%6, so Sunday and Saturday both
            // place it first.
            int t = nowDayOfWeek % 6;
            commands.Insert(t, (nowDayOfWeek + 3).ToString());

            return string.Join("", commands);
        }
    }
}
