using System.Collections.Generic;
using System.Linq;
using Cinemachine;
using UnityEngine;
using UnityEngine.SceneManagement;

// Unity's part beyond the called members: loading scenes, colliders touching, animation states and their events,
// the camera riding the dolly, renderers leaving the view. No game logic: the scripts compute every value.
public static class Host
{
    public const float Step = 1f / 30f;  // one frame
    const float Reach = 1.5f;            // how close two colliders touch
    const float Clip = 0.3f;             // how long a punch or pick animation plays
    public static string Scene;

    static HashSet<(Collider2D self, Collider2D other)> touching = new HashSet<(Collider2D, Collider2D)>();
    static readonly Dictionary<Animator, float> playing = new Dictionary<Animator, float>();
    static HashSet<SpriteRenderer> visible = new HashSet<SpriteRenderer>();

    static Host()
    {
        // Unity sends the exits of a contact when one side is destroyed.
        Engine.Destroying += dying =>
        {
            foreach (var p in touching.Where(p => p.other.transform.IsChildOf(dying.transform) && !p.self.transform.IsChildOf(dying.transform)).ToList())
                Touch(p, "OnTriggerExit2D");
            touching.RemoveWhere(p => p.self.transform.IsChildOf(dying.transform) || p.other.transform.IsChildOf(dying.transform));
        };
    }

    public static void Load(string scene)
    {
        Engine.Clear();
        touching.Clear();
        playing.Clear();
        visible.Clear();
        SceneManager.sceneToLoad = null;
        Scene = scene;
        Scenes.Build(scene);
    }

    // One frame, with the input that the caller set for it.
    public static void Frame()
    {
        Contacts();
        Engine.Frame(Step);
        Animate();
        Ride();
        View();
        if (SceneManager.sceneToLoad != null) Load(SceneManager.sceneToLoad);
    }

    public static void Run(float seconds)
    {
        for (float t = 0; t < seconds; t += Step) Frame();
    }

    // OnTriggerEnter2D/Stay2D/Exit2D to both sides of each pair of enabled colliders that touch, one of them a trigger,
    // and to the body (the Rigidbody2D's object) that a collider belongs to.
    static void Contacts()
    {
        var colliders = Object.FindObjectsOfType<Collider2D>().Where(c => c.enabled).ToList();
        var now = new HashSet<(Collider2D, Collider2D)>(
            from a in colliders
            from b in colliders
            where a.transform.root != b.transform.root && (a.isTrigger || b.isTrigger)
                && Distance(a.transform.position, b.transform.position) < Reach
            select (a, b));
        foreach (var p in touching.Except(now).ToList()) Touch(p, "OnTriggerExit2D");
        foreach (var p in now.ToList()) Touch(p, touching.Contains(p) ? "OnTriggerStay2D" : "OnTriggerEnter2D");
        now.RemoveWhere(p => !p.Item1 || !p.Item2);
        touching = now;
    }

    static void Touch((Collider2D self, Collider2D other) p, string message)
    {
        if (!p.self || !p.other) return;
        p.self.gameObject.SendMessage(message, p.other);
        Transform body = p.self.transform.root;
        if (body != p.self.transform && body.GetComponent<Rigidbody2D>()) body.gameObject.SendMessage(message, p.other);
    }

    static float Distance(Vector3 a, Vector3 b) => System.MathF.Sqrt((a.x - b.x) * (a.x - b.x) + (a.y - b.y) * (a.y - b.y));

    // The skeleton's state follows its parameters; at the end of a pick or punch clip, its event is sent.
    static void Animate()
    {
        foreach (var animator in Object.FindObjectsOfType<Animator>())
        {
            int golpe = animator.GetInteger("golpe");
            string state = animator.GetBool("pickar") ? "pick" : golpe > 0 ? "golpe" + golpe : animator.GetBool("move") ? "walk" : "idle";
            if (state != animator.state) { animator.state = state; playing[animator] = 0; continue; }
            if (!playing.ContainsKey(animator) || (playing[animator] += Time.deltaTime) < Clip) continue;
            playing.Remove(animator);
            if (state == "pick") { animator.gameObject.SendMessage("Pick"); animator.gameObject.SendMessage("ResetPick"); }
            else if (golpe > 0) animator.gameObject.SendMessage("ResetGolpe", golpe);
        }
    }

    // The camera sits where the virtual camera's dolly is on its path.
    static void Ride()
    {
        var dolly = Object.FindObjectOfType<CinemachineTrackedDolly>();
        var path = Object.FindObjectOfType<CinemachinePathBase>();
        var camera = Object.FindObjectOfType<Camera>();
        if (dolly && path && camera)
            camera.transform.position = new Vector3(path.transform.position.x + dolly.m_PathPosition, 0, -10);
    }

    // OnBecameInvisible when a renderer leaves the camera's view.
    static void View()
    {
        var camera = Object.FindObjectOfType<Camera>();
        if (!camera) return;
        var now = new HashSet<SpriteRenderer>(Object.FindObjectsOfType<SpriteRenderer>().Where(r => r.enabled
            && Mathf.Abs(r.transform.position.x - camera.transform.position.x) < 9 && Mathf.Abs(r.transform.position.y - camera.transform.position.y) < 5));
        foreach (var r in visible.Except(now).Where(r => r)) r.gameObject.SendMessage("OnBecameInvisible");
        visible = now;
    }
}
