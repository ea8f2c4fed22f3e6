/*
 * Runs the first step of start-up: it keeps the screen awake, shows the busy icon and, on Android,
 * may wait for the main OBB file. That wait happens only when both external storage permissions
 * are granted and the expansion file path is non-empty; it polls frame by frame and requests a
 * fetch each frame. It then loads the "Initialize" level and schedules OnNextLoadLevelFail three
 * seconds later. If this component is still running by then, it enters a failure mode that draws a
 * localized warning near the bottom of the screen and quits when Escape is pressed.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PreInitialize : MonoBehaviour
{
    public static readonly string NEXT_LOAD_LEVEL_NAME = "Initialize"; 
    public static readonly float NEXT_LOAD_LEVEL_TIMEOUT = 3;
    /// <summary>
    /// Set once by OnNextLoadLevelFail and never cleared; it gates both the Escape quit and the
    /// warning label.
    /// </summary>
    bool _nextLoadLevelFail;
    GUIStyle _guiStyle;
    Rect _guiLabelRect;
    string _warning;

    /// <summary>
    /// Both tables are keyed by names compared with Application.systemLanguage.ToString(); the
    /// first holds the message about denied permissions, the second the advice to reinstall from
    /// the store, and both must contain "English".
    /// </summary>
    Dictionary<string, string> _preInitializeWarning1;
    Dictionary<string, string> _preInitializeWarning2;

    public PreInitialize()
    {
        _guiStyle = new GUIStyle();
        _guiLabelRect = new Rect();

        _preInitializeWarning1 = new Dictionary<string, string>() {
            {"Chinese", "如果拒絕該許可權，就無法使用服務。您必須授予許可權。\n如果選擇了許可權彈窗的‘不再出現’，就可以在‘設置>應用程式管理器>Real Moto>許可權’中進行設置並使用服務。"},
            {"Chinese (Simplified)", "如果拒绝该权限，就无法使用服务。您必须授予权限。\n如果选择了权限弹窗的‘不再出现’，就可以在‘设置>应用程序管理器>Real Moto>权限’中进行设置并使用服务。"},
            {"English", "Game will not run if you deny the required permissions.\nIf you selected \"Never ask again\", go to \"Settings> Apps> Real Moto> Permissions\" and change the setting to Allow permissions."},
            {"French", "Le jeu ne fonctionnera pas si vous refusez les autorisations requises. \nSi vous avez sélectionné « Ne jamais demander à nouveau », allez dans « Paramètres> Applications> Real Moto> Permissions » et modifiez le paramètre pour Permettre les autorisations."},
            {"German", "Das Spiel wird nicht laufen, wenn Sie die nötigen Berechtigungen verweigern.\nWenn Sie \"Nicht mehr fragen\" ausgewählt haben, gehen Sie zu \"Einstellungen> Apps> Real Moto> Berechtigungen\" und ändern Sie sie so, dass Berechtigungen zugelassen werden."},
            {"Indonesian", "Game tidak akan berjalan jika Anda menolak izin yang diperlukan.\nJika Anda memilih \"Jangan pernah bertanya lagi\", masuklah ke \"Pengaturan> Aplikasi> Real Moto> Izin\" dan ubah pengaturan menjadi Izinkan."},
            {"Japanese", "「許可」を拒否するとサービスの利用ができません。かならず許可をしてください。\n手動的に許可をおこなう場合、「設定 > アプリを管理 > Real Moto > 許可」で設定をし、ゲームをプレイいただくことができます。"},
            {"Korean", "권한을 거부했을 경우 서비스를 이용할 수 없습니다. 반드시 권한을 허용해야합니다.\n권한 팝업의 '다시보지 않기'를 선택했을 경우 단말기의 '설정>애플리케이션관리자> Real Moto >권한'에서 직접 설정을 하고 서비스를 이용할 수 있습니다."},
            {"Portuguese", "O jogo não será executado se você negar as permissões necessárias.\nSe tiver selecionado \"Nunca perguntar de novo\", vá até \"Configurações > Aplicativos > Real Moto > Permissões\" e altere a configuração para autorizar as permissões."},
            {"Russian", "Игра не будет работать, если вы откажете в предоставлении необходимых разрешений.\nЕсли вы выбрали \"Больше не спрашивать\", перейдите в раздел \"Настройки> Приложения> Real Moto> Разрешения\" и изменить настройку на \"Предоставить разрешения\"."},
            {"Spanish", "El juego no se ejecutará si rechazas los permisos necesarios. \nSi has seleccionado \"No volver a preguntar\", ve a \"Configuración> Aplicaciones>Real Moto>Permisos\" y cambia la configuración de permisos a Permitir."},
            {"Thai", "เกมจะไม่ทำงานหากคุณปฏิเสธสิทธิ์ที่จำเป็นต้องใช้\nหากคุณเลือก \"ไม่ถามอีกต่อไป\" ให้ไปที่ \"การตั้งค่า> Apps> Real Moto> สิทธิ์\" และเปลี่ยนการตั้งค่าการอนุญาตใช้สิทธิ์"},
            {"Vietnamese", "Trò chơi sẽ không chạy nếu bạn từ chối các yêu cầu cấp quyền.\nNếu bạn đã chọn \"Không bao giờ hỏi lại\", hãy vào \"Cài đặt> Ứng dụng> Real Moto> Quyền\" và thay đổi cài đặt thành Cho phép quyền."}
        };

        _preInitializeWarning2 = new Dictionary<string, string>() {
            {"Chinese", "如果遊戲停止或持續加載，就請到官方商城下載。\n謝謝。"},
            {"Chinese (Simplified)", "如果游戏停止或持续加载，就请到官方商城下载。\n谢谢。"},
            {"English", "If the game stops while playing or there is continuous delay in loading, then download the game from the official App Store or Google Play and install the game again.\nThank you."},
            {"French", "Si le jeu s’arrête lorsque vous êtes en train de jouer ou si le chargement prend beaucoup de temps à chaque fois, téléchargez et installez de nouveau le jeu sur l’App Store officiel ou sur Google Play. \nMerci."},
            {"German", "Wenn das Spiel während der Nutzung abbricht oder eine anhaltende Verzögerung des Ladeprozesses vorliegt, dann laden Sie das Spiel vom offiziellen App-Store oder Google Play herunter und installieren Sie das Spiel erneut.\nVielen Dank."},
            {"Indonesian", "Jika permainan berhenti saat bermain atau ada penundaan terus-menerus dalam pemuatan, unduhlah permainan dari App Store resmi atau Google Play dan instal kembali permainan ini.\nTerima kasih."},
            {"Japanese", "ゲームが起動しなかったり、ローディングが停止した場合、AppStoreあるいはGooglePlayストアで再度ダウンロードしてください。\nご迷惑をおかけしても、申し訳ございません。"},
            {"Korean", "게임이 멈추거나 로딩이 지속되고 있다면 공식 스토어에서 다운로드를 받아주세요.\n감사합니다."},
            {"Portuguese", "Se o jogo para no meio de uma corrida ou se demora a carregar, então, baixe-o pela App Store oficial ou pelo Google Play oficial e instale-o novamente.\nObrigado."},
            {"Russian", "Если во время игры происходит остановка или имеет место длительная задержка загрузки, тогда загрузите игру с официального сайта App Store или Google Play и переустановите игру. \nСпасибо."},
            {"Spanish", "Si el juego se detiene mientras estás jugando o se produce un retraso continuo en la carga, descarga el juego de la App Store oficial o Google Play e instala el juego de nuevo. \nGracias."},
            {"Thai", "หากเกมหยุดลงในขณะที่เล่นหรือมีความล่าช้าอย่างต่อเนื่องในการโหลด จากนั้นให้ดาวน์โหลดเกมอย่างเป็นทางการจาก App Store หรือ Google Play และติดตั้งเกมอีกครั้ง\nขอบคุณค่ะ"},
            {"Vietnamese", "Nếu trò chơi dừng lại trong khi chơi hoặc liên tục tải chậm, hãy tải trò chơi về từ App Store hoặc Google Play chính thức và cài đặt lại.\nCảm ơn bạn."}
        };
    }

    protected void Awake()
    {
        // Disables screen dimming for the whole app, and the setting stays in effect after this
        // scene.
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
    }

    protected void Start()
    {
        StartCoroutine(Initialize());
    }

    IEnumerator Initialize()
    {
        BusyIcon.instance.Show();

        // Yields once, so the remaining work starts on a later frame, after the busy icon has been
        // asked to show.
        yield return new WaitForSeconds(0);

        // A non-Android platform, a missing permission or an empty expansion path skips the wait
        // and goes straight to NextLoadLevel.
        if (GooglePlayOBBDownloader.isAndroid && AndroidTool.CheckPermission("android.permission.READ_EXTERNAL_STORAGE") && AndroidTool.CheckPermission("android.permission.WRITE_EXTERNAL_STORAGE"))
        {
            string ExpansionFilePath = GooglePlayOBBDownloader.GetExpansionFilePath();
            if (!string.IsNullOrEmpty(ExpansionFilePath))
            {
                // The only exit is a non-empty main OBB path; FetchOBB is requested again on every
                // frame until then.
                while (true)
                {
                    string MainOBBPath = GooglePlayOBBDownloader.GetMainOBBPath(ExpansionFilePath);
                    if (!string.IsNullOrEmpty(MainOBBPath)) break;
                    GooglePlayOBBDownloader.FetchOBB();
                    yield return null;
                }

                NextLoadLevel();
                // Ends the coroutine so NextLoadLevel is not reached a second time below.
                yield break;
            }
        }

        NextLoadLevel();
    }

    protected void Update()
    {
        // Escape quits only once the failure message is shown; before that the input is ignored.
        if (_nextLoadLevelFail && Input.GetButtonDown("Escape")) Application.Quit();
    }

    protected void OnGUI()
    {
        if (_nextLoadLevelFail) GUI.Label(_guiLabelRect, _warning, _guiStyle);
    }

    void NextLoadLevel()
    {
        Application.LoadLevel(NEXT_LOAD_LEVEL_NAME);
        // Scheduled on this component, so it fires only if this object still exists three seconds
        // after the level load is requested.
        Invoke("OnNextLoadLevelFail", NEXT_LOAD_LEVEL_TIMEOUT);
    }

    void OnNextLoadLevelFail()
    {
        string language = Application.systemLanguage.ToString();
        float screenWidth = Screen.width;
        _nextLoadLevelFail = true;
        // Font size is 1.8 percent of screen width, truncated; a 1920-pixel-wide screen gives 34.
        _guiStyle.fontSize = (int)(screenWidth * 0.018f);
        _guiStyle.normal.textColor = Color.white;
        _guiStyle.alignment = TextAnchor.LowerCenter;
        _guiStyle.wordWrap = true;
        // Leaves 30 pixels at the left, right and bottom; on a 1920 by 1080 screen the rect is
        // (30, 0, 1860, 1050), and lower-center alignment puts the text near its bottom edge.
        _guiLabelRect = new Rect(30, 0, screenWidth - 60, Screen.height - 30);

        string warning;
        // Each table falls back to English on its own; the final text is the permission message, a
        // blank line, then the reinstall advice.
        if (_preInitializeWarning1.TryGetValue(language, out warning) == false) warning = _preInitializeWarning1["English"];
        _warning = warning + "\n\n";
        if (_preInitializeWarning2.TryGetValue(language, out warning) == false) warning = _preInitializeWarning2["English"];
        _warning += warning;
    }
}
