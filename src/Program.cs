/*
 * Keeps name and password pairs in a dictionary in memory and mirrors them in a text file, one
 * name:password line per pair. Main loads the file once at start, then loops a console menu that
 * calls view, add, edit or delete until option 5 returns. Adding appends one line to the file,
 * while edit and delete rewrite the whole file from the dictionary. The numbered list shown to the
 * user and the lookup by number walk the same unchanged dictionary, so a number picks the name
 * printed beside it.
 */
using System;
using System.Collections.Generic;
using System.IO;

class Program
{
    static void Main(string[] args)
    {
        // Relative path, so the file lives in the current working directory; UpdateFile writes to
        // the same literal name instead of receiving this variable.
        string filePath = "credentials.txt";
        Dictionary<string, string> credentials = new Dictionary<string, string>();

        // Runs once before the menu; if the file is missing the dictionary starts empty and the
        // first add creates the file.
        LoadCredentials(filePath, credentials);

        while (true) // Меню для выбора действия
        {
            Console.Clear(); // Для дизайна очищает консоль
            Console.WriteLine("Выберите действие:");
            Console.WriteLine("1. Просмотреть имена");
            Console.WriteLine("2. Добавить имя и пароль");
            Console.WriteLine("3. Редактировать имя и пароль");
            Console.WriteLine("4. Удалить имя и пароль");
            Console.WriteLine("5. Выход");
            string choice = Console.ReadLine(); // через ReadLine читает ввод пользователя
            Console.Clear();

            switch (choice) // На вход switch принимает значение из choice
            {
                case "1":
                    ViewNamesAndPasswords(credentials);
                    break;
                case "2":
                    AddCredentials(filePath, credentials);
                    break;
                case "3":
                    EditCredentials(credentials);
                    break;
                case "4":
                    DeleteCredentials(filePath, credentials);
                    break;
                case "5":
                    return;
                default:
                    Console.WriteLine("Неверный выбор. Попробуйте снова.\n");
                    Console.WriteLine("Нажмите любую клавишу для продолжения...");
                    Console.ReadKey();
                    break;
            }
        }
    }

    /// <summary>
    /// Reads a name and password, appends them as a new line, then sets them in the dictionary. A
    /// name that already exists is overwritten in memory but gets a second line in the file; on the
    /// next start the later line wins because loading assigns by key. The dictionary is updated
    /// even when the append failed.
    /// </summary>
    static void AddCredentials(string filePath, Dictionary<string, string> credentials)
    {
        Console.WriteLine("Введите имя:");
        string name = Console.ReadLine(); // Для считывания ввода пользователя

        Console.WriteLine("Введите пароль:");
        string password = Console.ReadLine();

        bool saved = SaveCredentials(filePath, name, password); // Сохранение данных в текстовый файл
        credentials[name] = password; // Сохранение данных в словарь в памяти
        if (saved)
        {
            Console.WriteLine("Данные успешно сохранены.\n");
        }
        Console.WriteLine("Нажмите любую клавишу для продолжения..."); // Нажать любую кнопку, чтобы вернуться в основное меню
        Console.ReadKey();
    }

    /// <summary>
    /// Changes only the password, keeping the chosen name as the key, then rewrites the whole file
    /// from the dictionary. Non-numeric input or a number outside 1 to Count shows the error
    /// message; with an empty dictionary every input fails because Count is 0.
    /// </summary>
    static void EditCredentials(Dictionary<string, string> credentials)
    {
        DisplayNames(credentials); // Отображение имеющихся имён для пользователя
        Console.WriteLine("Введите номер имени для редактирования:");
        if (int.TryParse(Console.ReadLine(), out int choice) && choice >= 1 && choice <= credentials.Count)
        {
            string name = GetNameByIndex(credentials, choice); // Получение имени по номеру в словаре
            if (name != null)
            {
                Console.WriteLine($"Введите новый пароль для {name}:");
                string password = Console.ReadLine();
                credentials[name] = password; // Обновление пароля в словаре
                if (UpdateFile(credentials)) // Обновление текстового файла
                {
                    Console.WriteLine("Пароль успешно обновлен.\n");
                }
            }
        }
        else
        {
            Console.WriteLine("Неверный выбор. Попробуйте снова.\n");
        }
        Console.WriteLine("Нажмите любую клавишу для продолжения...");
        Console.ReadKey();
    }

    /// <summary>
    /// Removes the chosen pair from memory before rewriting the file, so if the rewrite throws, the
    /// pair is already gone from the dictionary and the file holds only the lines written before
    /// the error.
    /// </summary>
    static void DeleteCredentials(string filePath, Dictionary<string, string> credentials)
    {
        DisplayNames(credentials); // Отображение имеющихся имён для пользователя
        Console.WriteLine("Введите номер имени для удаления:");
        if (int.TryParse(Console.ReadLine(), out int choice) && choice >= 1 && choice <= credentials.Count)
        {
            string name = GetNameByIndex(credentials, choice); // Получение имени по номеру в словаре
            if (name != null)
            {
                credentials.Remove(name); // Удаление имени и пароля из словаря
                if (UpdateFile(credentials)) // Обновление текстового файла
                {
                    Console.WriteLine($"Имя {name} успешно удалено.\n");
                }
            }
        }
        else
        {
            Console.WriteLine("Неверный выбор. Попробуйте снова.\n");
        }
        Console.WriteLine("Нажмите любую клавишу для продолжения...");
        Console.ReadKey();
    }

    /// <summary>
    /// Appends one name:password line, creating the file if it is absent. On non-Windows systems it
    /// sets the mode to owner read and write after every append. Any exception is printed and
    /// turned into false, so callers only see the result.
    /// </summary>
    static bool SaveCredentials(string filePath, string name, string password)
    {
        try
        {
            string entry = $"{name}:{password}";
            File.AppendAllText(filePath, entry + Environment.NewLine); // Для записи учётных данных в текстовый файл
            if (!OperatingSystem.IsWindows())
            {
                File.SetUnixFileMode(filePath, UnixFileMode.UserRead | UnixFileMode.UserWrite); // Файл доступен только владельцу
            }
            return true;
        }
        catch (Exception ex)
        {
            Console.WriteLine("Произошла ошибка при сохранении данных: " + ex.Message);
            return false;
        }
    }

    /// <summary>
    /// Fills the caller's dictionary in place and does nothing when the file does not exist.
    /// </summary>
    static void LoadCredentials(string filePath, Dictionary<string, string> credentials)
    {
        if (File.Exists(filePath))
        {
            string[] lines = File.ReadAllLines(filePath); // Считывает файл построчно через массив
            foreach (string line in lines)
            {
                // A limit of two parts keeps later colons in the password. For example, "bob:a:b"
                // gives the name "bob" and the password "a:b". Lines without a colon are skipped,
                // and a name repeated on a later line replaces the earlier value.
                string[] parts = line.Split(new[] { ':' }, 2); // Разделяет по первому ":"
                if (parts.Length == 2)
                {
                    credentials[parts[0]] = parts[1]; // Для добавления учётных данных в словарь
                }
            }
        }
    }

    /// <summary>
    /// Numbers start at 1 and follow the dictionary's enumeration order, the same order
    /// GetNameByIndex counts in.
    /// </summary>
    static void DisplayNames(Dictionary<string, string> credentials)
    {
        Console.WriteLine("Список введенных имен:");
        int count = 1;
        foreach (string name in credentials.Keys) // Для итерации по словарю
        {
            Console.WriteLine($"{count}. {name}");
            count++;
        }
        Console.WriteLine();
    }

    static void ViewNamesAndPasswords(Dictionary<string, string> credentials)
    {
        DisplayNames(credentials); // Отображение имеющихся имён для пользователя
        Console.WriteLine("Введите номер имени для просмотра пароля:");
        if (int.TryParse(Console.ReadLine(), out int choice) && choice >= 1 && choice <= credentials.Count)
        {
            string name = GetNameByIndex(credentials, choice); // Получение имени по номеру в словаре
            if (name != null)
            {
                string password = credentials[name];
                Console.WriteLine($"Пароль для {name}: {password}\n");
            }
        }
        else
        {
            Console.WriteLine("Неверный выбор. Попробуйте снова.\n");
        }
        Console.WriteLine("Нажмите любую клавишу для продолжения...");
        Console.ReadKey();
    }

    /// <summary>
    /// Returns the key at the 1-based position index in enumeration order. For example, with keys
    /// a, b, c and index 2, the loop reaches count 2 on b and returns it. An out-of-range index
    /// gives null, which each caller checks before use.
    /// </summary>
    static string GetNameByIndex(Dictionary<string, string> credentials, int index)
    {
        if (index < 1 || index > credentials.Count)
        {
            return null;
        }

        int count = 1;
        foreach (var pair in credentials)
        {
            if (count == index) // Найдено имя с нужным номером
            {
                return pair.Key;
            }
            count++;
        }

        return null;
    }

    /// <summary>
    /// Truncates credentials.txt, sets owner-only mode again, then appends every pair in
    /// enumeration order. An exception partway through leaves only the lines written so far and
    /// returns false.
    /// </summary>
    static bool UpdateFile(Dictionary<string, string> credentials) // Обновление файла с учетными данными
    {
        try
        {
            File.WriteAllText("credentials.txt", ""); // Очистка файла 
            if (!OperatingSystem.IsWindows())
            {
                File.SetUnixFileMode("credentials.txt", UnixFileMode.UserRead | UnixFileMode.UserWrite); // Файл доступен только владельцу
            }

            foreach (var pair in credentials)
            {
                string entry = $"{pair.Key}:{pair.Value}";
                File.AppendAllText("credentials.txt", entry + Environment.NewLine); // Запись учетных данных с новой строки
            }
            return true;
        }
        catch (Exception ex)
        {
            Console.WriteLine("Произошла ошибка при обновлении файла: " + ex.Message);
            return false;
        }
    }
}
