using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Test helper: a fresh engine and save folder per test, and objects built as an inspector would.</summary>
public abstract class Scene : IDisposable
{
    protected GameManager gm;
    protected easy ez;

    protected Scene()
    {
        Engine.Reset();
        ES2.folder = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "es2-tests-" + Guid.NewGuid());
    }
    public void Dispose() { Engine.Reset(); }

    /// <summary>An inactive object with a component, so fields can be set before it wakes.</summary>
    protected static T Make<T>(string name = null, GameObject parent = null) where T : Component
    {
        var go = new GameObject(name ?? typeof(T).Name);
        go.SetActive(false);
        if (parent != null) go.transform.SetParent(parent.transform, false);
        return go.AddComponent<T>();
    }

    /// <summary>The level as a scene holds it: GameManager with one character, weapon and car, Sonman,
    /// and easy with one player's inpot and its end screen (an Ending prefab with a score text).</summary>
    protected void Game()
    {
        gm = Make<GameManager>();
        foreach (var l in new[] { gm.perso, gm.weapon, gm.car }) l.Add(new GameManager.stuff { name = "one", iam = Engine.Prefab(new GameObject("one")) });
        gm.LevelTable = new[] { "Level0", "Level1" };
        gm.lvl = new List<int> { 0, 0 };
        gm.lvl_star = new List<int> { 0, 0 };
        gm.gameObject.SetActive(true);
        var s = Make<Sonman>();
        s.boost = s.source = s.gameObject.AddComponent<AudioSource>();
        s.sonnore = new[] { new AudioClip() };
        s.one = new[] { new AudioClip() };
        s.gameObject.SetActive(true);
        ez = Make<easy>();
        ez.inpot.Add(new easy.Inpot());
        ez.particule = ez.gameObject.AddComponent<ParticleSystem>();
        ez.hit_pos = new GameObject("hit_pos").transform;
        var end = Make<Ending>("Ending");
        end.menu = new GameObject("menu");
        end.menu.transform.SetParent(end.transform);
        end.fin_score = end.menu.AddComponent<Text>();
        end.txt_score = end.txt_level = true;
        ez.ending = end;
        Engine.Prefab(end.gameObject);
        ez.gameObject.SetActive(true);
    }
}
