/*
 * Reads quest or sally Info arrays to decide whether a guide script applies, which needs the first
 * entry to have type "1". It also lists that entry's file names and derives a folder name from the
 * first one. Every method except the two checks indexes Info[0] directly, so those methods need a
 * nonempty array.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using TORVATRA.Game.Touken.QuestMap;

namespace TORVATRA.Game.Touken.Common
{
	public class GetFoxText : TORVATRAMonoBehaviour
	{
        private const string EP_6_4 = "swr_ep_6_4";
        string EventEP = "EventFox";
        public bool InfoCheck(QuestMap.QuestMap.Info[] Info)
        {
            if(Info.Length != 0 && Info[0].type == "1")
            {
                return true;
            }

            return false;
        }

        public bool EventInfoCheck(SallyInfoData.Info[] Info)
        {
            if (Info.Length != 0 && Info[0].type == "1")
            {
                return true;
            }

            return false;
        }

        public List<string> ReturnFileName(QuestMap.QuestMap.Info[] Info)
        {
            int FileCountLength = Info[0].file_name.Length;
            List<string> linelist = new List<string>();

            for (int i = 0;i < FileCountLength;i++)
            {
                linelist.Add(Info[0].file_name[i]);
            }

            return linelist;
        }

        public List<string> ReturnEventFileName(SallyInfoData.Info[] Info)
        {
            int FileCountLength = Info[0].file_name.Length;
            List<string> linelist = new List<string>();

            for (int i = 0;i < FileCountLength; i++)
            {
                linelist.Add(Info[0].file_name[i]);
            }

            return linelist;
        }

        public string ReturnFolderPath(QuestMap.QuestMap.Info[] Info)
        {
            string FolderPath = string.Empty;
            FolderPath = CheckFolderPath(Info[0].file_name[0]);
            return FolderPath;
        }
        public string ReturnEventFolderPath(SallyInfoData.Info[] Info)
        {
            string FolderPath = string.Empty;
            FolderPath = CheckFolderPath(Info[0].file_name[0]);
            return FolderPath;
        }

        public string CheckFolderPath(string filename)
        {
            string EP = string.Empty;

            // The "ep_6_4" case is tested before the general "ep_" rule, which would turn "ep_6_4"
            // into "swr_ep_6".
            if (filename.Contains("ep_6_4"))
            {
                EP = EP_6_4;
            }
            else if (filename.Contains("ep_"))
            {
                // Cuts at the last underscore and prefixes "swr_": for "ep_2_5" the index is 4,
                // giving "swr_ep_2". "ep_" is tested before "ev_", and a name matching neither
                // yields the empty string.
                int index = filename.LastIndexOf("_");
                EP = "swr_" + filename.Substring(0, index);
            }
            else if (filename.Contains("ev_"))
            {
                EP = EventEP;
            }

            return EP;
        }
    }
}
