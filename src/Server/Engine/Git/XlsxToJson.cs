/*
 * Converts every .xlsx file under the repository path into one JSON string, keyed by sheet name.
 * Each sheet is routed by the first entry of its dataEnum. "server" sheets go only to the SQL
 * update, "client" sheets go only into the JSON, and "all" sheets go to both, with a row copy
 * stripped of server columns for the JSON. A workbook that fails to load, or a failed SQL update,
 * yields an empty string.
 */
using Newtonsoft.Json;
using NLog;
using Server.System;

namespace Server.Git
{
    public class XlsxToJson : AbstractGit
    {
        public override string ChangeScript()
        {
            List<string> fileList = GetFiles(repositoryPath, ".xlsx");
            // Maps sheet name to row key, then to column name and cell value; only this dictionary
            // is serialized.
            Dictionary<string, Dictionary<long, Dictionary<string, object>>> dict = new Dictionary<string, Dictionary<long, Dictionary<string, object>>>();
            List<Sheet> sqlsheets = new List<Sheet>();
            // 모든 파일의 시트
            List<Sheet> totalSheets = new List<Sheet>();
            for (int j = 0; j < fileList.Count; j++)
            {
                ExcelManager excelManager = new ExcelManager(fileList[j], "");
                // One failing workbook ends the whole run before any SQL update is attempted.
                if (excelManager.Play())
                {

                    sheets = excelManager.sheets;
                    totalSheets.AddRange(sheets);
                    for (int i = 0; i < sheets.Count; i++)
                    {
                        switch(sheets[i].dataEnum[0])
                        {
                            // server면
                            // dict에 저장 하지않고 sql에 넘길 딕트에만 넘긴다.
                            case "server":
                                sqlsheets.Add(sheets[i]);
                                break;
                                // client면
                                // client에게 넘길 딕트에만 넘긴다.
                            case "client":
                                // Add throws if two sheets share a name, even across files.
                                dict.Add(sheets[i].name, sheets[i].dicViewer);
                                break;
                                // all이면
                                // server부분을 떼어내고 넘긴다.
                            case "all":
                                string name = sheets[i].name;
                                // Rows are copied so that removing server columns leaves the
                                // sheet's own dicViewer whole for the SQL update.
                                var tempDic = new Dictionary<long, Dictionary<string, object>>(); // 새로운 Dictionary 생성
                                foreach (var kvp in sheets[i].dicViewer)
                                {
                                    tempDic.Add(kvp.Key, new Dictionary<string, object>(kvp.Value)); // 값을 복사하여 추가
                                }
                                // Entry 0 is the routing tag, so column checks start at 1. For
                                // example, dataEnum ["all","client","server"] removes variable[2]
                                // from every copied row.
                                for (int j2 = 1; j2 < sheets[i].dataEnum.Count; j2++)
                            {
                                if (sheets[i].dataEnum[j2] == "server")
                                {
                                        foreach (var kvp in tempDic)
                                        {
                                            kvp.Value.Remove(sheets[i].variable[j2]); // server 열 값을 제거
                                        }
                                        
                                }
                            }
                            dict.Add(name, tempDic);
                                sqlsheets.Add(sheets[i]);

                                break;
                        }

                    }

                }
                else
                {
                    return "";
                }

            }
            // The sheets field ends up holding the sheets of all files, not just the last one.
            sheets = totalSheets;
            // SQL runs only if at least one "server" or "all" sheet was found.
            if (sheets!=null&&sqlsheets.Count != 0)
            {
                ExcelSQL sql = new ExcelSQL(sqlsheets);
                if (!sql.DataUpdate())
                {
                    return "";
                }
            }


            return JsonConvert.SerializeObject(dict);
        }
    }
}
