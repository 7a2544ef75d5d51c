/*
 * Keeps a local clone of a remote Git repository in an "excel" folder beside the program, and
 * refreshes the shared data published to clients. Init loops over Pull, the subclass's
 * ChangeScript and Push, and starts over whenever isRestart is true after a step. It then calls
 * DataSet. Push writes the JSON text to excel.json, stores its compressed form and the data
 * version in shared statics, and commits and pushes the result. Each Git step runs through
 * RepositorySet, which starts the git executable and logs its standard output.
 */
using System.Diagnostics;
using NLog;
using Server.System;

namespace Server.Git;

public abstract class AbstractGit
{
    static private readonly Logger logger = LogManager.GetCurrentClassLogger();
    /// <summary>
    /// Used by Push to compress the JSON before it is stored in ProtocolProcessor.cryptoData.
    /// </summary>
    public Crypto crypto = new Crypto();
    
    /// <summary>
    /// 레포지토리 경로
    /// </summary>
    private string _repositoryPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "excel");
    public string repositoryPath
    {
        get { return _repositoryPath; }
    }

    /// <summary>
    /// Init sets this to false at the start of each pass. If it is true after Pull or ChangeScript,
    /// the rest of that pass is skipped and the loop runs again.
    /// </summary>
    public bool isRestart;
    /// <summary>
    /// DataSet looks up the equipment sheet by name in this list. If no sheet has that name,
    /// DataSet changes nothing.
    /// </summary>
    public List<Sheet> sheets = new List<Sheet>();

    
    /// <summary>
    /// 초기화
    /// </summary>   
    public void Init()
    {
        //패치 재시작
        do
        {
            isRestart = false;
            
            // 패치 파일 다운로드
            Pull();
            
            //패치 재시작
            if(isRestart) continue;

            //DB에 푸쉬할 데이터 변경
            var des = ChangeScript();
            
            //패치 재시작
            if(isRestart) continue;
            
            // 패치 파일 업로드
            Push(des);
        } while(isRestart);

        //데이터 할당
        DataSet();
    }


    /// <summary>
    /// Git에서 데이터 가져오기
    /// </summary>
    private void Pull()
    {
        // A missing folder means there is no clone yet. The code clones into it, renames the
        // checked-out branch to main and links it to origin/main, so the pull below has an
        // upstream to pull from.
        if (!Directory.Exists(_repositoryPath))
        {
            Directory.CreateDirectory(_repositoryPath);
            // Git 명령어 형식으로 전달합니다.
            RepositorySet("clone " + Statics.remoteUrl + " \"" + _repositoryPath + "\"");

            // 클론이 완료된 후 main 브랜치를 체크아웃하고 원격 브랜치와 연결합니다.
            RepositorySet("branch -m main", _repositoryPath);
            RepositorySet("branch --set-upstream-to=origin/main main", _repositoryPath);
        }

        RepositorySet("pull", _repositoryPath);
    }


    /// <summary>
    /// 명령줄에서 Git 명령 실행 매서드
    /// </summary>
    /// <param name="command">실행할 명령어</param>
    static void RepositorySet(string command, string? workingDirectory = null)
    {
        ProcessStartInfo startInfo = new ProcessStartInfo()
        {
            FileName = "git",
            Arguments = command,
            WorkingDirectory = workingDirectory,
            RedirectStandardOutput = true,
            RedirectStandardError = true,
            UseShellExecute = false,
            CreateNoWindow = true,
            EnvironmentVariables = { { "GIT_ASKPASS", "echo" }},
        };

        
        using (Process process = new Process { StartInfo = startInfo })
        {
            process.Start();

            // Standard output is read to the end before WaitForExit, so the child cannot stall on
            // a full output pipe. Only this output is logged.
            var output = process.StandardOutput.ReadToEnd();

            process.WaitForExit();

            logger.Info(output);
        }
    }

    /// <summary>
    /// Git에 데이터 올리기
    /// </summary>
    void Push(string excel)
    {
        // An empty result from ChangeScript means there is nothing to publish, so no file is
        // written and no commit is made.
        if(excel == "")
            return;

        // Opening a StreamWriter with a path overwrites excel.json on every push.
        using (var fileStream = new StreamWriter(repositoryPath+ "/excel.json"))
        {
            fileStream.Write(excel);
            logger.Info("save file : " + repositoryPath + "/excel.json");
        }

        // Downlode sends this compressed copy to clients whose version differs from
        // ProtocolProcessor.version.
        ProtocolProcessor.cryptoData = crypto.Compress(excel);
        
        logger.Info("version : " + ProtocolProcessor.version);
        // If no version is set in memory, the stored "version" value is loaded. Otherwise the
        // in-memory version is written to the store.
        if(ProtocolProcessor.version == "")
        {
            ProtocolProcessor.version = Statics.dynamicDataSQL.SelectName("version").value;
            logger.Info("Select version : " + ProtocolProcessor.version);
        }
        else
        {
            Statics.dynamicDataSQL.Update(1,ProtocolProcessor.version);

            logger.Info("Update version : " + ProtocolProcessor.version);
        }

        // Runs after excel.json is written, so add picks up the new file.
        RepositorySet("add .", repositoryPath);
        RepositorySet("commit -m \"update excel data\"", repositoryPath);
        RepositorySet("push origin main", repositoryPath);
    }

    /// <summary>
    /// 특정 확장자를 가진 파일 가져오기
    /// </summary>
    /// <param name="directoryPath">검색할 파일 경로</param>
    /// <param name="extension">특정 확장자</param>
    public List<string> GetFiles(string directoryPath, string extension)
    {
        List<string> files = new List<string>();

        try
        {
            string[] matchingFiles = Directory.GetFiles(directoryPath);
            foreach (string file in matchingFiles)
            {
                // Only .xlsx files are collected, compared case-insensitively, so "Data.XLSX"
                // matches too.
                if (Path.GetExtension(file).Equals(".xlsx", StringComparison.OrdinalIgnoreCase))
                {
                    files.Add(file);
                }

            }

            string[] subdirectories = Directory.GetDirectories(directoryPath);
            foreach (string subdirectory in subdirectories)
            {
                // .git 폴더인 경우 건너뜁니다.
                if (subdirectory == directoryPath + "\\.git")
                {
                    continue;
                }
                // Recursion adds the files of every nested folder after the current folder's own
                // files.
                files.AddRange(GetFiles(subdirectory, extension));
            }

        }
        catch (Exception ex)
        {
            // An I/O error ends the search at that folder. Files found before it are still
            // returned.
            logger.Error(ex);
        }

        return files;
    }

    /// <summary>
    /// 최신화된 데이터 할당
    /// </summary>
    public void DataSet()
    {
        // Only the first sheet whose name equals the equipment sheet name is used. With no match,
        // FindIndex returns -1 and the equipment data stays as it was.
        var items = sheets.FindIndex(( n) => n.name == Statics.equipmentExcel.sheetName);
        if(items >= 0)
        Statics.equipmentExcel.init(sheets[items]);
    }
    
    /// <summary>
    /// DB에 맞게 스크립트 변경
    /// </summary>
    public abstract string ChangeScript();
}
