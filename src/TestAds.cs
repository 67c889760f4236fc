/*
 * Shows a loading panel until the GBNHZinit load callback fires, and fills a text with rows from
 * the "characters" sheet of a cloud book fetched by bookId. Start registers both callbacks,
 * OnDestroy removes the load listener, and UpdateData fetches again with the same handler.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class TestAds : MonoBehaviour
{
    [SerializeField] private GameObject loadingPanel;
    [SerializeField] private Text statusText;
    [SerializeField] private Text charText;
    [SerializeField] private string bookId;

    [Serializable]
    public class CharInfo
    {
        public string name;
        public int age;
        public float health;
    }

    void Start()
    {
        loadingPanel.SetActive(true); //В начале показывается панелька, которая отключится после загрузки рекламы
        LANRIDORCloud.FetchBook(bookId, OnLoad);

        GBNHZinit.AddOnLoadListener(OnAdsLoad);
    }

    void OnDestroy()
    {
        GBNHZinit.RemoveOnLoadListener(OnAdsLoad);
    }

    void OnAdsLoad(bool ok)
    {
        // The panel hides whether or not loading succeeded.
        loadingPanel.SetActive(false);
    }

    void OnLoad(string id, bool success) //Если пришло обновление, или новые данные, это будет вызвано
    {
        if (success && id == bookId)
        {
            //Читаем лист с именем "characters"
            var chars = LANRIDORCloud.ReadSheet<CharInfo>(bookId, "characters");

            //Выводим в текст
            charText.text = string.Empty;
            for (int i = 0; i < chars.Length; i++)
            {
                // Each row is index, name, age in brackets and health in red rich text: 0, x, 30
                // and 75.5 give "0 - x (30) <color=red>75.5</color>".
                charText.text += i + " - " + chars[i].name + " (" + chars[i].age + ") <color=red>" + chars[i].health +
                                 "</color>\n";
            }
        }
        else
        {
            //В случае ошибки выводим сообщение
            charText.text = "Не удалось подключиться к облаку";
        }
    }

    public void UpdateData()
    {
        LANRIDORCloud.FetchBook(bookId, OnLoad);
    }

    public void Restart()
    {
        SceneManager.LoadScene(0);
    }
}
