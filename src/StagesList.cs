/*
 * Provides a static, lazily built catalogue of 31 stages, indexed 0 to 30, each with a price and
 * three strings. Init fills the list once and then sets the inited flag. GetStage and Count both
 * call Init first, so no caller has to. GetStage rejects indexes outside the list with
 * IndexOutOfRangeException. Prices rise strictly with the index, from 0 for stage 0 to 65000 for
 * stage 30, and every string ends in its stage's index.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Plain data holder for one stage. All its fields are public and are set through object
/// initialisers in Init.
/// </summary>
public class StageDescriptor
{
    public int price;
    /// <summary>
    /// This field and the two below hold dotted strings of the form
    /// Menu.Levels.List.&lt;part&gt;.&lt;index&gt;, whose last part is the stage index.
    /// </summary>
    public string name;
    public string descriptionShort;
    public string description;
}
/// <summary>
/// All members are static, so the catalogue is reached through the type itself without any
/// instance.
/// </summary>
public class StagesList : MonoBehaviour {

    public static List<StageDescriptor> Stages;
    /// <summary>
    /// Set only after Stages is assigned, so a finished list is in place whenever this reads true.
    /// </summary>
    static bool inited = false;
    /// <summary>
    /// Adds the stages in index order. Each entry's position is its key for GetStage, so inserting
    /// or reordering entries shifts the index of every later stage.
    /// </summary>
    public static void Init()
    {
        if (inited)
        {
            return;
        }

        List<StageDescriptor> stages = new List<StageDescriptor>();

        // Stage 0 costs nothing.
        stages.Add(new StageDescriptor
        {
            price = 0,
            name = "Menu.Levels.List.Name.0",
            descriptionShort = "Menu.Levels.List.Title.0",
            description = "Menu.Levels.List.Desc.0"
        }
            );
        stages.Add(new StageDescriptor
        {
            price = 10,
            name = "Menu.Levels.List.Name.1",
            descriptionShort = "Menu.Levels.List.Title.1",
            description = "Menu.Levels.List.Desc.1"
        });
        stages.Add(new StageDescriptor
        {
            price = 100,
            name = "Menu.Levels.List.Name.2",
            descriptionShort = "Menu.Levels.List.Title.2",
            description = "Menu.Levels.List.Desc.2"
        });
        stages.Add(new StageDescriptor
        {
            price = 250,
            name = "Menu.Levels.List.Name.3",
            descriptionShort = "Menu.Levels.List.Title.3",
            description = "Menu.Levels.List.Desc.3"
        });
        stages.Add(new StageDescriptor
        {
            price = 500,
            name = "Menu.Levels.List.Name.4",
            descriptionShort = "Menu.Levels.List.Title.4",
            description = "Menu.Levels.List.Desc.4"
        });
        stages.Add(new StageDescriptor
        {
            price = 750,
            name = "Menu.Levels.List.Name.5",
            descriptionShort = "Menu.Levels.List.Title.5",
            description = "Menu.Levels.List.Desc.5"
        });
        // Up to stage 6 prices climb 0, 10, 100, 250, 500, 750, 1000. After a jump of 700, stages
        // 7 to 10 step by 200: 1700, 1900, 2100, 2300.
        stages.Add(new StageDescriptor
        {
            price = 1000,
            name = "Menu.Levels.List.Name.6",
            descriptionShort = "Menu.Levels.List.Title.6",
            description = "Menu.Levels.List.Desc.6"
        });
        stages.Add(new StageDescriptor
        {
            price = 1700,
            name = "Menu.Levels.List.Name.7",
            descriptionShort = "Menu.Levels.List.Title.7",
            description = "Menu.Levels.List.Desc.7"
        });
        stages.Add(new StageDescriptor
        {
            price = 1900,
            name = "Menu.Levels.List.Name.8",
            descriptionShort = "Menu.Levels.List.Title.8",
            description = "Menu.Levels.List.Desc.8"
        });
        stages.Add(new StageDescriptor
        {
            price = 2100,
            name = "Menu.Levels.List.Name.9",
            descriptionShort = "Menu.Levels.List.Title.9",
            description = "Menu.Levels.List.Desc.9"
        });
        stages.Add(new StageDescriptor
        {
            price = 2300,
            name = "Menu.Levels.List.Name.10",
            descriptionShort = "Menu.Levels.List.Title.10",
            description = "Menu.Levels.List.Desc.10"
        });
        // Stage 11 jumps by 1500 to 3800. Steps of 400 and 500 then reach 4700 at stage 13, before
        // another jump of 2900 to 7600.
        stages.Add(new StageDescriptor
        {
            price = 3800,
            name = "Menu.Levels.List.Name.11",
            descriptionShort = "Menu.Levels.List.Title.11",
            description = "Menu.Levels.List.Desc.11"
        });

        stages.Add(new StageDescriptor
        {
            price = 4200,
            name = "Menu.Levels.List.Name.12",
            descriptionShort = "Menu.Levels.List.Title.12",
            description = "Menu.Levels.List.Desc.12"
        });

        stages.Add(new StageDescriptor
        {
            price = 4700,
            name = "Menu.Levels.List.Name.13",
            descriptionShort = "Menu.Levels.List.Title.13",
            description = "Menu.Levels.List.Desc.13"
        });
        stages.Add(new StageDescriptor
        {
            price = 7600,
            name = "Menu.Levels.List.Name.14",
            descriptionShort = "Menu.Levels.List.Title.14",
            description = "Menu.Levels.List.Desc.14"
        });
        // From stage 15 the gaps widen: 1200, 1200 and 1500, then 2000 three times, up to 17500 at
        // stage 20.
        stages.Add(new StageDescriptor
        {
            price = 8800,
            name = "Menu.Levels.List.Name.15",
            descriptionShort = "Menu.Levels.List.Title.15",
            description = "Menu.Levels.List.Desc.15"
        });
        stages.Add(new StageDescriptor
        {
            price = 10000,
            name = "Menu.Levels.List.Name.16",
            descriptionShort = "Menu.Levels.List.Title.16",
            description = "Menu.Levels.List.Desc.16"
        });
        stages.Add(new StageDescriptor
        {
            price = 11500,
            name = "Menu.Levels.List.Name.17",
            descriptionShort = "Menu.Levels.List.Title.17",
            description = "Menu.Levels.List.Desc.17"
        });
        stages.Add(new StageDescriptor
        {
            price = 13500,
            name = "Menu.Levels.List.Name.18",
            descriptionShort = "Menu.Levels.List.Title.18",
            description = "Menu.Levels.List.Desc.18"
        });
        stages.Add(new StageDescriptor
        {
            price = 15500,
            name = "Menu.Levels.List.Name.19",
            descriptionShort = "Menu.Levels.List.Title.19",
            description = "Menu.Levels.List.Desc.19"
        });
        stages.Add(new StageDescriptor
        {
            price = 17500,
            name = "Menu.Levels.List.Name.20",
            descriptionShort = "Menu.Levels.List.Title.20",
            description = "Menu.Levels.List.Desc.20"
        });
        // Gaps then grow to 3000, 3000, 3500, 4000, 5000 and 5000, reaching 41000 at stage 26.
        stages.Add(new StageDescriptor
        {
            price = 20500,
            name = "Menu.Levels.List.Name.21",
            descriptionShort = "Menu.Levels.List.Title.21",
            description = "Menu.Levels.List.Desc.21"
        });
        stages.Add(new StageDescriptor
        {
            price = 23500,
            name = "Menu.Levels.List.Name.22",
            descriptionShort = "Menu.Levels.List.Title.22",
            description = "Menu.Levels.List.Desc.22"
        });
        stages.Add(new StageDescriptor
        {
            price = 27000,
            name = "Menu.Levels.List.Name.23",
            descriptionShort = "Menu.Levels.List.Title.23",
            description = "Menu.Levels.List.Desc.23"
        });
        stages.Add(new StageDescriptor
        {
            price = 31000,
            name = "Menu.Levels.List.Name.24",
            descriptionShort = "Menu.Levels.List.Title.24",
            description = "Menu.Levels.List.Desc.24"
        });
        stages.Add(new StageDescriptor
        {
            price = 36000,
            name = "Menu.Levels.List.Name.25",
            descriptionShort = "Menu.Levels.List.Title.25",
            description = "Menu.Levels.List.Desc.25"
        });
        stages.Add(new StageDescriptor
        {
            price = 41000,
            name = "Menu.Levels.List.Name.26",
            descriptionShort = "Menu.Levels.List.Title.26",
            description = "Menu.Levels.List.Desc.26"
        });

        // The last four stages each rise by a flat 6000, ending at 65000 for stage 30.
        stages.Add(new StageDescriptor
        {
            price = 47000,
            name = "Menu.Levels.List.Name.27",
            descriptionShort = "Menu.Levels.List.Title.27",
            description = "Menu.Levels.List.Desc.27"
        });
        stages.Add(new StageDescriptor
        {
            price = 53000,
            name = "Menu.Levels.List.Name.28",
            descriptionShort = "Menu.Levels.List.Title.28",
            description = "Menu.Levels.List.Desc.28"
        });
        stages.Add(new StageDescriptor
        {
            price = 59000,
            name = "Menu.Levels.List.Name.29",
            descriptionShort = "Menu.Levels.List.Title.29",
            description = "Menu.Levels.List.Desc.29"
        });
        stages.Add(new StageDescriptor
        {
            price = 65000,
            name = "Menu.Levels.List.Name.30",
            descriptionShort = "Menu.Levels.List.Title.30",
            description = "Menu.Levels.List.Desc.30"
        });

        Stages = stages;
        inited = true;
    }


    /// <summary>
    /// Calls Init, then checks the bounds itself. Key 30 returns the 65000 stage, while 31 or -1
    /// throws IndexOutOfRangeException rather than the list's own ArgumentOutOfRangeException.
    /// </summary>
    public static StageDescriptor GetStage(int key)
    {
        Init();
        if (key < 0 || key >= Stages.Count)
            throw new System.IndexOutOfRangeException();
        return Stages[key];
    }

    /// <summary>
    /// Runs Init too, so it can be read before anything else. With the list above it is 31, and
    /// valid GetStage keys run from 0 to Count - 1.
    /// </summary>
    public static int Count { get { Init(); return Stages.Count; } }
}
