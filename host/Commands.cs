/*
 * Drives the running game from text commands. Run splits a line into words and hands it to helpers
 * that move the simulated mouse, set slider or scroll positions, or wait; each helper advances
 * Engine by whole frames so the game reacts before the next command. Show builds a text snapshot
 * of the scene from the objects Scene wired up: open popups, level buttons, visible texts, the
 * block board, score, ads and counters. Show also empties the shared sound and URL lists and
 * remembers how many leaderboard openings it has reported, so repeated calls print only what
 * happened since the previous one.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Threading;
using Facebook.Unity.Example;
using GoogleMobileAds.Api;
using GooglePlayGames;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

// Turns typed commands into input for the running scene, a frame at a time, and prints the screen.
public class Commands
{
    public readonly Scene Scene;
    /// <summary>
    /// Leaderboard open count that Show has already reported; the scores line prints only when the
    /// platform's count has grown past it.
    /// </summary>
    int m_LeaderboardShown;

    public Commands(Scene scene)
    {
        Scene = scene;
    }

    /// <summary>
    /// Converts seconds to frames at 60 per second, rounded, with a minimum of one: 0.5 gives 30
    /// frames, and 0 or a negative value gives 1.
    /// </summary>
    public static void Frames(float seconds)
    {
        for (int i = 0; i < Math.Max(1, (int)Math.Round(seconds * 60)); i++)
            Engine.Frame();
    }

    public string Run(string line)
    {
        // Splitting drops repeated spaces, so "click  Play" and "click Play" look for the same
        // button.
        string[] words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0)
            return "";
        string rest = string.Join(" ", words.Skip(1));
        switch (words[0])
        {
            case "show":
                return Show();
            case "click":
                // A trailing integer picks the n-th matching button, but only when at least one
                // word of target remains. "click Next 2" gives target Next and n 2, while "click
                // 2" looks for a button named 2. A failed TryParse leaves n at 0, which is why the
                // else branch resets it, so "click Continue (200)" keeps the whole caption as
                // target.
                int n = 1;
                if (words.Length > 2 && int.TryParse(words[words.Length - 1], out n))
                    rest = string.Join(" ", words.Skip(1).Take(words.Length - 2));
                else
                    n = 1;
                return Click(rest, n);
            case "aim":
            case "shoot":
                // Both arguments are world coordinates on the z = 0 plane, converted through the
                // scene camera to screen pixels. Clearing the selection first means no button from
                // an earlier click stays selected during the press.
                Vector3 screen = Scene.Camera.WorldToScreenPoint(new Vector3(Number(words[1]), Number(words[2]), 0));
                EventSystem.current.SetSelectedGameObject(null);
                Input.SetMouse(screen, true);
                Engine.Frame();
                // aim ends with the mouse button still held after one frame; shoot also releases
                // it at the same point and runs a second frame.
                if (words[0] == "shoot")
                {
                    Input.SetMouse(screen, false);
                    Engine.Frame();
                }
                return "";
            case "slide":
                // The second number is optional; when given, it is a world y that the pointer
                // moves to before release.
                return Slide(Number(words[1]), words.Length > 2 ? Number(words[2]) : (float?)null);
            case "scroll":
                return Scroll(Number(words[1]));
            case "leave":
                // The game loses focus, real time passes on this thread without any frames, then
                // focus returns and one frame runs.
                Engine.Focus(false);
                Thread.Sleep(TimeSpan.FromSeconds(Number(words[1])));
                Engine.Focus(true);
                Engine.Frame();
                return "";
            case "key":
                // Only a release of Escape is simulated, followed by one frame.
                Input.ReleaseKey(KeyCode.Escape);
                Engine.Frame();
                return "";
            case "gui":
                // The rest of the line, spaces included, goes as is to GUILayout.Press.
                GUILayout.Press(rest);
                Engine.Frame();
                return "";
            case "wait":
                Frames(Number(words[1]));
                return "";
            default:
                return "unknown command: " + words[0] + "\n";
        }
    }

    /// <summary>
    /// Parses with the invariant culture so a dot is the decimal separator whatever the machine's
    /// locale; text that isn't a number throws FormatException.
    /// </summary>
    static float Number(string word)
    {
        return float.Parse(word, CultureInfo.InvariantCulture);
    }

    public string Click(string target, int n)
    {
        // Searches only active, interactable buttons under the scene root, matching the object
        // name or the first active child Text. Skip(n - 1) then takes the n-th match in hierarchy
        // order, and an n of 0 or less takes the first.
        Button button = Scene.Root.GetComponentsInChildren<Button>(false)
            .Where(b => b.interactable && (b.name == target || Label(b) == target)).Skip(n - 1).FirstOrDefault();
        if (button == null)
            return "no button " + target + "\n";
        Vector3 screen = Scene.Camera.WorldToScreenPoint(button.transform.position);
        EventSystem.current.SetSelectedGameObject(button.gameObject);
        // The button is selected and the mouse is pressed over its position for a frame, then
        // released. Its onClick listeners are invoked directly, and a second frame runs
        // afterwards.
        Input.SetMouse(screen, true);
        Engine.Frame();
        Input.SetMouse(screen, false);
        button.onClick.Invoke();
        Engine.Frame();
        return "";
    }

    static string Label(Button button)
    {
        // Returns the first active Text under the button, which for buttons built by Scene.Button
        // is its Label child; a button with no Text returns null and can match by name only.
        Text text = button.gameObject.GetComponentsInChildren<Text>(false).FirstOrDefault();
        return text == null ? null : text.text;
    }

    string Slide(float value, float? height)
    {
        GameObject slider = Scene.Slider.gameObject;
        if (!slider.activeInHierarchy)
            return "no slider\n";
        Vector3 screen = Scene.Camera.WorldToScreenPoint(slider.transform.position);
        EventSystem.current.SetSelectedGameObject(slider);
        // The slider value is set before SliderGun gets the pointer-down, and the mouse is then
        // held at the slider's own position for one frame.
        Scene.Slider.value = value;
        Scene.SliderGun.OnPointerDown(new PointerEventData(EventSystem.current));
        Input.SetMouse(screen, true);
        Engine.Frame();
        if (height != null)
        {
            // Keeps the slider's world x and z and replaces only y, so the pointer moves
            // vertically; the release below happens at this new point.
            Vector3 up = slider.transform.position;
            up.y = height.Value;
            screen = Scene.Camera.WorldToScreenPoint(up);
            Input.SetMouse(screen, true);
            Engine.Frame();
        }
        Scene.SliderGun.OnPointerUp(new PointerEventData(EventSystem.current));
        Input.SetMouse(screen, false);
        Engine.Frame();
        return "";
    }

    string Scroll(float dy)
    {
        PanelMainMenu menu = Scene.PlayScene.panelMainMenu;
        if (!menu.gameObject.activeInHierarchy)
            return "no level map\n";
        // Moves the level map content by dy UI units, positive upward, then runs two frames.
        menu.content.anchoredPosition += new Vector2(0, dy);
        Engine.Frame();
        Engine.Frame();
        return "";
    }

    public string Show()
    {
        StringBuilder s = new StringBuilder();
        // Popups are listed in the order PlayScene keeps them in its open list.
        s.AppendLine("popups: " + string.Join(", ", Scene.PlayScene.m_ListPopupOpening.Select(p => p.m_PopUpName)));
        ButtonSelectLevel[] levels = Scene.Root.GetComponentsInChildren<ButtonSelectLevel>(false);
        if (levels.Length > 0)
        {
            // Each level prints as id:state plus one star mark per active star. The state is the
            // background sprite name without its first five characters, lowercased, so level 3
            // with sprite LevelPassed and two active stars prints 3:passed**.
            s.AppendLine("levels: " + string.Join(" ", levels.OrderBy(l => l.id).Select(l => l.id + ":"
                + l.imageBG.sprite.name.Substring(5).ToLower() + new string('*', l.stars.Count(star => star.activeSelf)))));
        }
        foreach (Text text in Scene.Root.GetComponentsInChildren<Text>(false))
        {
            // Texts inside level buttons are skipped because the levels line already covers them;
            // every other non-empty active text is tagged parent/name.
            if (text.text != "" && text.GetComponentInParent<ButtonSelectLevel>() == null)
                s.AppendLine("  " + text.transform.parent.name + "/" + text.name + ": " + text.text);
        }
        // Lists only buttons that have an Icon child, giving the Icon's sprite name, or none when
        // no sprite is set.
        string icons = string.Join(", ", Scene.Root.GetComponentsInChildren<Button>(false)
            .Where(b => b.transform.Find("Icon") != null)
            .Select(b => b.name + ": " + (b.transform.Find("Icon").GetComponent<Image>().sprite?.name ?? "none")));
        if (icons != "")
            s.AppendLine("icons: " + icons);
        Board(s);
        // The ball count is read back from its digit sprites, or reported as out while its text
        // object is hidden.
        string balls = Scene.GM.ballCountText.gameObject.activeInHierarchy ? Digits(Scene.GM.ballCountText) : "out";
        int stars = Scene.GM.scoreBar.stars.Count(star => star.activeSelf);
        s.AppendLine("score " + Scene.GM.score + " | stars " + stars + " | balls " + balls + " | diamonds " + Scene.Player.m_Diamond
            + " | boosters " + string.Join("/", Scene.Player.m_BoostAmount));
        // Balls in flight are counted among Engine's active root objects that carry a Ball
        // component.
        s.AppendLine("aim dots: " + Scene.GM.ballAnchorDots.GetComponentsInChildren<SpriteRenderer>(false).Length
            + " | balls in flight: " + Engine.Roots.Count(r => r.activeSelf && r.GetComponent<Ball>() != null)
            + " | speed x" + Time.timeScale);
        s.AppendLine("camera size " + Scene.Camera.orthographicSize.ToString("0.##", CultureInfo.InvariantCulture)
            + " | decos " + (Scene.CameraScaler.decos[0].activeSelf ? "on" : "off") + " | decos2 " + (Scene.CameraScaler.decos2[0].activeSelf ? "on" : "off"));
        if (Scene.GM.tutorial.m_Hand.activeInHierarchy)
            s.AppendLine("tutorial hand at " + Scene.GM.tutorial.m_Hand.transform.position);
        string effects = string.Join(" ", Engine.Roots.Where(r => r.activeSelf && r.name.StartsWith("Effect")).Select(r => r.name.Replace("(Clone)", "")));
        if (effects != "")
            s.AppendLine("effects: " + effects);
        s.AppendLine("ads: " + string.Join(", ", BannerView.Live.Where(b => b.IsShowing).Select(b => b.Size == AdSize.SmartBanner ? "banner" : "big banner"))
            + " | interstitials " + InterstitialAd.ShownCount + " | videos " + RewardBasedVideoAd.ShownCount);
        foreach (MenuBase menu in Scene.MenuRoot.GetComponentsInChildren<MenuBase>(false))
        {
            if (menu.Status != null)
                s.AppendLine("facebook " + menu.GetType().Name + ": " + menu.Status);
        }
        // Scores print once per new leaderboard opening; the stored count keeps the next Show
        // silent until the count rises again.
        if (PlayGamesPlatform.Instance.LeaderboardShownCount > m_LeaderboardShown)
        {
            m_LeaderboardShown = PlayGamesPlatform.Instance.LeaderboardShownCount;
            s.AppendLine("leaderboard: " + string.Join(", ", PlayGamesPlatform.Instance.Scores.Select(p => p.Key + " " + p.Value)));
        }
        // Both lists are emptied after printing, so each Show reports only the sounds and URLs
        // since the previous call.
        Drain(s, "sounds", AudioSource.Played);
        Drain(s, "urls", Application.OpenedUrls);
        return s.ToString();
    }

    static void Drain(StringBuilder s, string title, List<string> list)
    {
        if (list.Count > 0)
            s.AppendLine(title + ": " + string.Join(" ", list));
        list.Clear();
    }

    public static string Digits(ScoreText text)
    {
        // Scene names the digit sprites 0 to 9, so joining the sprite names of the active
        // characters yields the number shown; hidden characters and renderers without a sprite are
        // skipped.
        return string.Concat(text.m_Characters.Where(c => c.gameObject.activeSelf && c.sprite != null).Select(c => c.sprite.name));
    }

    void Board(StringBuilder s)
    {
        Dictionary<(int, int), string> cells = new Dictionary<(int, int), string>();
        foreach (Block block in Scene.Board.GetComponentsInChildren<Block>(false))
        {
            Vector3 p = block.transform.position;
            // Maps world position to a grid cell by tile size, with columns offset by 4 and rows
            // measured from y = -5.72, so a block at (0, -5.72) lands in column 4, row 0. A later
            // block that rounds to the same cell replaces the earlier one.
            int x = (int)Math.Round(p.x / Scene.Board.tileSize) + 4, y = (int)Math.Round((p.y + 5.72f) / Scene.Board.tileSize);
            // Blocks with an id up to 10 show id/count, the same ids Scene gives a count text; all
            // other blocks show the id alone.
            cells[(x, y)] = block.id <= 10 ? block.id + "/" + block.GetCount() : block.id.ToString();
        }
        if (cells.Count == 0)
            return;
        s.AppendLine("board:");
        // Rows run from the top visible row down to 0, or lower when a block sits below row 0, so
        // such blocks still print. Columns outside 0 to boardWidthVisible - 1 are not shown.
        for (int y = Scene.Board.boardHeightVisible - 1; y >= Math.Min(0, cells.Keys.Min(k => k.Item2)); y--)
        {
            s.Append(y.ToString().PadLeft(3) + " |");
            for (int x = 0; x < Scene.Board.boardWidthVisible; x++)
                s.Append((cells.TryGetValue((x, y), out string cell) ? cell : ".").PadLeft(6));
            s.AppendLine();
        }
    }
}
