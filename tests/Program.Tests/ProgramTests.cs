/*
 * xUnit tests that start the built program under a terminal, type menu keystrokes and check both
 * the printed text and credentials.txt in a fresh temporary folder. Each test makes the folder
 * with NewFolder, passes it to Run as the working directory, then reads the file back with
 * ReadFile. Every key sequence ends with "5" so the program exits.
 */
using System;
using System.Diagnostics;
using System.IO;
using Xunit;

public class ProgramTests
{
    // Запускает Program.dll в терминале через script, вводит клавиши и ждёт выхода по "5"
    static string Run(string folder, string keys)
    {
        string dll = Path.Combine(AppContext.BaseDirectory, "Program.dll");
        // The script utility gives dotnet a terminal, and its session log goes to /dev/null.
        var info = new ProcessStartInfo("script", $"-qec \"dotnet '{dll}'\" /dev/null")
        {
            WorkingDirectory = folder,
            RedirectStandardInput = true,
            RedirectStandardOutput = true,
        };
        using Process process = Process.Start(info);
        // Reading output starts before any keys are written, so neither side blocks on a full
        // pipe.
        var output = process.StandardOutput.ReadToEndAsync();
        process.StandardInput.Write(keys);
        process.StandardInput.Flush();
        if (!process.WaitForExit(30000))
        {
            // Kill(true) ends the whole process tree, both script and dotnet.
            process.Kill(true);
            Assert.Fail("Программа не завершилась по 5.\n" + output.Result);
        }
        return output.Result;
    }

    static string NewFolder(string content)
    {
        string folder = Directory.CreateTempSubdirectory().FullName;
        // With null no file is written, so the program starts with no credentials.
        if (content != null)
        {
            File.WriteAllText(Path.Combine(folder, "credentials.txt"), content);
        }
        return folder;
    }

    static string ReadFile(string folder)
    {
        return File.ReadAllText(Path.Combine(folder, "credentials.txt"));
    }

    [Fact]
    public void ViewShowsPasswordReadAtStart()
    {
        string folder = NewFolder("alice:a1\nbob:b:2\n");
        // "1" then "2" views bob's entry; its password "b:2" shows that only the first colon
        // splits name from password.
        string output = Run(folder, "1\n2\n 5\n");
        Assert.Contains("Пароль для bob: b:2", output);
    }

    [Fact]
    public void AddSavesNameAndPassword()
    {
        string folder = NewFolder(null);
        string output = Run(folder, "2\ncarol\nc3\n 5\n");
        Assert.Contains("Данные успешно сохранены.", output);
        Assert.Equal("carol:c3\n", ReadFile(folder));
        // The saved file must be readable and writable by its owner only.
        Assert.Equal(UnixFileMode.UserRead | UnixFileMode.UserWrite, File.GetUnixFileMode(Path.Combine(folder, "credentials.txt")));
    }

    [Fact]
    public void EditChangesChosenPassword()
    {
        string folder = NewFolder("alice:a1\nbob:b2\n");
        Run(folder, "3\n1\nnew\n 5\n");
        Assert.Equal("alice:new\nbob:b2\n", ReadFile(folder));
        Assert.Equal(UnixFileMode.UserRead | UnixFileMode.UserWrite, File.GetUnixFileMode(Path.Combine(folder, "credentials.txt")));
    }

    [Fact]
    public void DeleteRemovesChosenName()
    {
        string folder = NewFolder("alice:a1\nbob:b2\n");
        Run(folder, "4\n2\n 5\n");
        Assert.Equal("alice:a1\n", ReadFile(folder));
    }

    [Fact]
    public void WrongChoiceLeavesFileAsItWas()
    {
        // Each sequence is an invalid choice: menu item 9, entry 3 of 2, a non-number, entry 0.
        foreach (string keys in new[] { "9\n ", "1\n3\n ", "3\nx\n ", "4\n0\n " })
        {
            string folder = NewFolder("alice:a1\nbob:b2\n");
            string output = Run(folder, keys + "5\n");
            Assert.Contains("Неверный выбор. Попробуйте снова.", output);
            Assert.Equal("alice:a1\nbob:b2\n", ReadFile(folder));
        }
    }
}
