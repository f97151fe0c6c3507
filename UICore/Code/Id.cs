/*
 * Holds the string names shared across the program: settings keys, test and test-part names, score
 * names and preset names, plus default widths and heights for each preset class. Many names are
 * built by joining shorter ones, so each depends on fields declared above it. The tables region
 * maps each of the six tests to its parts, score-affecting parts, scores, component scores,
 * default preset and preset-free name, and maps every part and score name to a ScoreType. The
 * static methods at the end answer lookups against those tables.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace UICore.Code
{
    public sealed class Id
    {
        /**
		 * Default preset widths:
         * - have one for each GPU class (1 class for DirectX 9, 5 different classes for DirectX 11)
         *   - FL9:  FL9, FL9 unlimited & FL10
         *   - FL11: Performance & Extreme (Ultra unlimited handled via user resolution selection)
         *
         * When there are new GPUs to add to current generation, all cards not found into another
         * class of GPUs will be handled as belonging to current class and DEFAULT_WIDTH & DEFAULT_HEIGHT
         * will be used.
         *
         * When/If tests are modified not to have same default resolution for all its presets (Tess
         * for example), these values should be increased.
         */
        public const int FL9_DEFAULT_WIDTH = 1280;
        /// <summary>
        /// Each width pairs with the height of the same prefix below; for example, FL9_EXTREME is
        /// 1920 by 1080, so change the width and height together.
        /// </summary>
        public const int FL9_EXTREME_DEFAULT_WIDTH = 1920;
        public const int FL9_UNLIMITED_DEFAULT_WIDTH = 1280;
        public const int FL10_DEFAULT_WIDTH = 1280;
        /// <summary>
        /// Every default size here (1280x720, 1920x1080 or 2560x1440) is one of the three modes the
        /// GraphicsDeviceCaps constructor adds to each adapter it parses successfully. A default
        /// therefore stays in the resolution list even when the adapter's own mode list lacks it.
        /// </summary>
        public const int FL11_PERFORMANCE_DEFAULT_WIDTH = 1920;
        public const int FL11_EXTREME_DEFAULT_WIDTH = 2560;


        /**
         * Same comments as with default resolution apply... these are needed due to different
         * GPU resolution availability classes.
         */
        public const int FL9_DEFAULT_HEIGHT = 720;
        /// <summary>
        /// FL9, FL9 unlimited and FL10 share height 720, matching their shared width of 1280.
        /// </summary>
        public const int FL9_EXTREME_DEFAULT_HEIGHT = 1080;
        public const int FL9_UNLIMITED_DEFAULT_HEIGHT = 720;
        public const int FL10_DEFAULT_HEIGHT = 720;
        public const int FL11_PERFORMANCE_DEFAULT_HEIGHT = 1080;
        public const int FL11_EXTREME_DEFAULT_HEIGHT = 1440;


        /**
         * FL9 "Unlimited" hardcoded defaults.
         */
        public const int FL9_UNLIMITED_DEFAULT_FIXED_TIMESTEP = 30;
        /// <summary>
        /// As const fields, these numbers are copied into any calling assembly when it is compiled,
        /// so a change reaches those callers only after they are rebuilt, unlike the static
        /// readonly strings below.
        /// </summary>
        public const int FL9_UNLIMITED_DEFAULT_RENDERMODE = 666;

        /// <summary>
        /// Static readonly strings are set by the type initializer in declaration order. Every
        /// joined name below reads fields that must already appear above it, because a field not
        /// yet set reads as null, and null + "Gt1" is just "Gt1".
        /// </summary>
        public static readonly string Bin = "binary";
        public static readonly string Edition = "edition";
        public static readonly string Preset = "preset";

        /// <summary>
        /// Settings keys in lowercase snake_case. The member name and the string are independent,
        /// so editing the text changes the key for every user of the member, while renaming the
        /// member leaves the key as it is.
        /// </summary>
        public static readonly string DxgiAdapterLuid = "dxgi_adapter_luid";
        public static readonly string ScreenWidth = "screen_width";
        public static readonly string ScreenHeight = "screen_height";
        public static readonly string SwapChainWidth = "swapchain_width";
        public static readonly string SwapChainHeight = "swapchain_height";
        public static readonly string ScalingMode = "scaling_mode";
        public static readonly string AntiAliasingMode = "anti_aliasing_mode";
        public static readonly string MsaaSampleCount = "msaa_sample_count";
        public static readonly string TextureFilteringMode = "texture_filtering_mode";
        public static readonly string TextureQuality = "texture_quality";
        public static readonly string MaxAFAnisotropy = "max_af_anisotropy";
        public static readonly string GlobalTessellationFactor = "global_tessellation_factor";
        public static readonly string MaxTessellationFactor = "max_tessellation_factor";
        public static readonly string MaxShadowMapSize = "max_shadow_map_size";
        public static readonly string ShadowCascadeCount = "shadow_cascade_count";
        public static readonly string SurfaceShadowSampleCount = "surface_shadow_sample_count";
        public static readonly string VolumetricSampleCount = "volumetric_sample_count";
        public static readonly string ParticleIlluminationQuality = "particle_illumination_quality";
        public static readonly string AmbientOcclusionDirectionCount = "ambient_occlusion_direction_count";
        public static readonly string AmbientOcclusionStepCount = "ambient_occlusion_step_count";
        public static readonly string DepthOfFieldQuality = "depth_of_field_quality";
        public static readonly string BloomQuality = "bloom_quality";
        public static readonly string EnableFrameOutput = "enable_frame_output";
        public static readonly string FrameOutputFileName = "frame_output_file_name";
        public static readonly string FrameOutputSequenceBegin = "frame_output_sequence_begin";
        public static readonly string FrameOutputSequenceEnd = "frame_output_sequence_end";
        public static readonly string FrameOutputFixedFps = "frame_output_fixed_fps";
        public static readonly string UseRefrast = "use_refrast";
        public static readonly string EnableWindowMode = "enable_window_mode";
        public static readonly string DebugD3D = "debug_d3d";
        public static readonly string UseOnlyImmediateContext = "use_only_immediate_context";
        public static readonly string EnableDebugLog = "enable_debug_log";
        public static readonly string GpuCount = "gpu_count";
        public static readonly string DisableCPUPhysics = "disable_cpu_physics";
        public static readonly string EnableFPSGraph = "enable_fps_graph";
        public static readonly string EnablePreDepth = "enable_predepth";
        public static readonly string DisablePCF = "disable_pcf";
        public static readonly string EnableVerticalSync = "enable_vertical_sync";
        public static readonly string EnableTripleBuffering = "enable_triple_buffering";
        public static readonly string EnableWireframe = "enable_wireframe";
        public static readonly string ColorSaturation = "color_saturation";
        /// <summary>
        /// The text of this key does not follow the member name, so searching for the key text will
        /// not find it by the member name.
        /// </summary>
        public static readonly string DontRenderLoadingScreen = "loading_screen_disabled";
        public static readonly string RenderMode = "render_mode";
        public static readonly string FixedTimestep = "fixed_timestep";

        public static readonly string Unknown = "Unknown";
        public static readonly string IceStorm = "IceStorm";
        public static readonly string IceStormP = "IceStormP";
        public static readonly string IceStormX = "IceStormX";
        public static readonly string IceStormU = "IceStormU";
        public static readonly string CloudGate = "CloudGate";
        public static readonly string FireStrike = "FireStrike";
        public static readonly string FireStrikeX = "FireStrikeX";
        public static readonly string FireStrikeP = "FireStrikeP";
        /// <summary>
        /// Single-letter preset suffixes. IceStorm + Performance yields "IceStormP", the same text
        /// as the IceStormP literal, and FireStrike + Extreme matches FireStrikeX in the same way.
        /// </summary>
        public static readonly string Performance = "P";
        public static readonly string Extreme = "X";
        public static readonly string Unlimited = "U";
        /// <summary>
        /// Performance parts under IceStorm carry no suffix letter. L9GT1P is IceStorm + "Gt1" and
        /// so ends in "Gt1", while L9GT1X ends in "Gt1X" and L9GT1U in "Gt1U".
        /// </summary>
        public static readonly string L9GT1P = IceStorm + "Gt1";
        public static readonly string L9GT2P = IceStorm + "Gt2";
        public static readonly string L9PTP = IceStorm + "Physics";
        public static readonly string L9GT1X = IceStorm + "Gt1X";
        public static readonly string L9GT2X = IceStorm + "Gt2X";
        public static readonly string L9PTX = IceStorm + "PhysicsX";
        public static readonly string L9GT1U = IceStorm + "Gt1U";
        public static readonly string L9GT2U = IceStorm + "Gt2U";
        public static readonly string L9PTU = IceStorm + "PhysicsU";
        /// <summary>
        /// The CloudGate parts take no suffix, since only one CloudGate test exists.
        /// </summary>
        public static readonly string L10GT1 = CloudGate + "Gt1";
        public static readonly string L10GT2 = CloudGate + "Gt2";
        public static readonly string L10PT = CloudGate + "Physics";
        /// <summary>
        /// FireStrike part names put the preset letter after the part name in both presets; for
        /// example, L11GT1P ends in "Gt1P" and L11CTX ends in "CombinedX".
        /// </summary>
        public static readonly string L11GT1P = FireStrike + "Gt1" + Performance;
        public static readonly string L11GT2P = FireStrike + "Gt2" + Performance;
        public static readonly string L11PTP = FireStrike + "Physics" + Performance;
        public static readonly string L11CTP = FireStrike + "Combined" + Performance;
        public static readonly string L11GT1X = FireStrike + "Gt1" + Extreme;
        public static readonly string L11GT2X = FireStrike + "Gt2" + Extreme;
        public static readonly string L11PTX = FireStrike + "Physics" + Extreme;
        public static readonly string L11CTX = FireStrike + "Combined" + Extreme;
        /// <summary>
        /// L11Interactive and All appear in none of the tables below, so the lookup methods return
        /// "" or ScoreType.UNKNOWN for them.
        /// </summary>
        public static readonly string L11Interactive = FireStrike + "Interactive";
        public static readonly string All = "AllWorkloads";
        /// <summary>
        /// Demo names follow the same suffix pattern as the parts: L9DemoP has no letter, while
        /// L9DemoX ends in "DemoX" and L11DemoP in "DemoP".
        /// </summary>
        public static readonly string L9DemoP = IceStorm + "Demo";
        public static readonly string L9DemoX = IceStorm + "Demo" + Extreme;
        public static readonly string L9DemoU = IceStorm + "Demo" + Unlimited;
        public static readonly string L10Demo = CloudGate + "Demo";
        public static readonly string L11DemoP = FireStrike + "Demo" + Performance;
        public static readonly string L11DemoX = FireStrike + "Demo" + Extreme;
        public static readonly string Interactive = "interactive";

        /// <summary>
        /// More keys in the same snake_case style as the settings block.
        /// </summary>
        public static readonly string ConfigPath = "config_path";
        public static readonly string EnableAudio = "enable_audio";
        public static readonly string Loop = "loop";
        public static readonly string ResultId = "result_id";
        public static readonly string SetName = "set_name";
        public static readonly string WorkloadName = "workload_name";
        public static readonly string DirectXFeatureLevel = "directx_feature_level";
        public static readonly string WindowMessageId = "window_message_id";

        /**
         * PERFORMANCE
         */
        public static readonly string IceStormOverallScoreP = IceStorm + "OverallScore";
        /// <summary>
        /// Like the performance parts, performance score names under IceStorm carry no suffix. The
        /// extreme and unlimited names below append X or U to these.
        /// </summary>
        public static readonly string IceStormGraphicsScoreP = IceStorm + "GraphicsScore";
        public static readonly string IceStormPhysicsScoreP = IceStorm + "PhysicsScore";

        /**
         * EXTREME
         */
        public static readonly string IceStormOverallScoreX = IceStormOverallScoreP + Extreme;
        /// <summary>
        /// IceStormOverallScoreX is IceStormOverallScoreP + Extreme and so ends in "OverallScoreX".
        /// These fields depend on the P fields above being set first.
        /// </summary>
        public static readonly string IceStormGraphicsScoreX = IceStormGraphicsScoreP + Extreme;
        public static readonly string IceStormPhysicsScoreX = IceStormPhysicsScoreP + Extreme;

        /**
         * UNLIMITED
         */
        public static readonly string IceStormOverallScoreU = IceStormOverallScoreP + Unlimited;
        public static readonly string IceStormGraphicsScoreU = IceStormGraphicsScoreP + Unlimited;
        public static readonly string IceStormPhysicsScoreU = IceStormPhysicsScoreP + Unlimited;

        // Cloudgate
        public static readonly string CloudGateOverallScore = CloudGate + "OverallScore";
        public static readonly string CloudGateGraphicsScore = CloudGate + "GraphicsScore";
        public static readonly string CloudGatePhysicsScore = CloudGate + "PhysicsScore";

        // Firestrike Extreme
        public static readonly string FireStrikeOverallScoreX = FireStrike + "OverallScore" + Extreme;
        /// <summary>
        /// FireStrike score names put the preset letter last; for example, FireStrikeGraphicsScoreX
        /// ends in "GraphicsScoreX" and FireStrikeCombinedScoreP ends in "CombinedScoreP".
        /// </summary>
        public static readonly string FireStrikeGraphicsScoreX = FireStrike + "GraphicsScore" + Extreme;
        public static readonly string FireStrikePhysicsScoreX = FireStrike + "PhysicsScore" + Extreme;
        public static readonly string FireStrikeCombinedScoreX = FireStrike + "CombinedScore" + Extreme;

        // Firestrike Performance
        public static readonly string FireStrikeOverallScoreP = FireStrike + "OverallScore" + Performance;
        public static readonly string FireStrikeGraphicsScoreP = FireStrike + "GraphicsScore" + Performance;
        public static readonly string FireStrikePhysicsScoreP = FireStrike + "PhysicsScore" + Performance;
        public static readonly string FireStrikeCombinedScoreP = FireStrike + "CombinedScore" + Performance;



        /////// PRESETS
        public static readonly string PresetL11Performance = "fl11_performance";
        /// <summary>
        /// Preset names, used as the values of TestDefaultPresets.
        /// </summary>
        public static readonly string PresetL11Extreme = "fl11_extreme";
        public static readonly string PresetL10 = "fl10";
        public static readonly string PresetL9Performance = "fl9_performance";
        public static readonly string PresetL9Extreme = "fl9_extreme";
        public static readonly string PresetL9Unlimited = "fl9_unlimited";
        public static readonly string Professional = "professional";

        public static readonly string FileNameExtension = "3dmark-result";

        #region test structure

        /// <summary>
        /// The six test names that every table in this region uses as keys. Each dictionary below
        /// has an entry for exactly these six and no others.
        /// </summary>
        public static readonly IList<string> Tests = new ReadOnlyCollection<string>(new List<string>()
        {
            IceStormP, IceStormX, IceStormU, CloudGate, FireStrikeP, FireStrikeX
        });

        /// <summary>
        /// Lists every part of a test in order, with the demo first. The two FireStrike tests add a
        /// combined part, giving five parts against four for the others. The dictionaries here are
        /// mutable Dictionary objects behind IDictionary, but their lists are ReadOnlyCollection
        /// wrappers, so entries can be replaced but not edited in place.
        /// </summary>
        public static readonly IDictionary<string, IList<string>> TestParts = new Dictionary<string, IList<string>>()
        {
            {
                IceStormP, new ReadOnlyCollection<string>(new List<string>()
                {
                    L9DemoP, L9GT1P, L9GT2P, L9PTP
                })
            },
            {
                IceStormX, new ReadOnlyCollection<string>(new List<string>()
                {
                    L9DemoX, L9GT1X, L9GT2X, L9PTX
                })
            },
            {
                IceStormU, new ReadOnlyCollection<string>(new List<string>()
                {
                    L9DemoU, L9GT1U, L9GT2U, L9PTU
                })
            },
            {
                CloudGate, new ReadOnlyCollection<string>(new List<string>()
                {
                    L10Demo, L10GT1, L10GT2, L10PT
                })
            },
            {
                FireStrikeP, new ReadOnlyCollection<string>(new List<string>()
                {
                    L11DemoP, L11GT1P, L11GT2P, L11PTP, L11CTP
                })
            },
            {
                FireStrikeX, new ReadOnlyCollection<string>(new List<string>()
                {
                    L11DemoX, L11GT1X, L11GT2X, L11PTX, L11CTX
                })
            }
        };

        /// <summary>
        /// TestParts with the demo and combined parts removed. For example, FireStrikeP keeps
        /// L11GT1P, L11GT2P and L11PTP, but not L11DemoP or L11CTP.
        /// </summary>
        public static readonly IDictionary<string, IList<string>> ScoreAffectingTestParts = new Dictionary<string, IList<string>>()
        {
            {
                IceStormP, new ReadOnlyCollection<string>(new List<string>()
                {
                    L9GT1P, L9GT2P, L9PTP
                })
            },
            {
                IceStormX, new ReadOnlyCollection<string>(new List<string>()
                {
                    L9GT1X, L9GT2X, L9PTX
                })
            },
            {
                IceStormU, new ReadOnlyCollection<string>(new List<string>()
                {
                    L9GT1U, L9GT2U, L9PTU
                })
            },
            {
                CloudGate, new ReadOnlyCollection<string>(new List<string>()
                {
                    L10GT1, L10GT2, L10PT
                })
            },
            {
                FireStrikeP, new ReadOnlyCollection<string>(new List<string>()
                {
                    L11GT1P, L11GT2P, L11PTP
                })
            },
            {
                FireStrikeX, new ReadOnlyCollection<string>(new List<string>()
                {
                    L11GT1X, L11GT2X, L11PTX
                })
            }
        };

        /// <summary>
        /// Collection initializers call Add, so a duplicate key would throw while the type
        /// initializer runs and make every member of Id unusable. Every part and score name must
        /// therefore stay distinct, which the differing suffix letters keep true for the names
        /// listed here.
        /// </summary>
        public static readonly IDictionary<string, ScoreType> ScoreNameToScoreType = new Dictionary<string, ScoreType>()
        {
            { L9DemoP, ScoreType.DEMO },
            { L9GT1P,  ScoreType.GAME_TEST_1 },
            { L9GT2P,  ScoreType.GAME_TEST_2 },
            { L9PTP,   ScoreType.PHYSICS_TEST },

            { L9DemoX, ScoreType.DEMO },
            { L9GT1X,  ScoreType.GAME_TEST_1 },
            { L9GT2X,  ScoreType.GAME_TEST_2 },
            { L9PTX,   ScoreType.PHYSICS_TEST },

            { L9DemoU, ScoreType.DEMO },
            { L9GT1U,  ScoreType.GAME_TEST_1 },
            { L9GT2U,  ScoreType.GAME_TEST_2 },
            { L9PTU,   ScoreType.PHYSICS_TEST },

            { L10Demo, ScoreType.DEMO },
            { L10GT1,  ScoreType.GAME_TEST_1 },
            { L10GT2,  ScoreType.GAME_TEST_2 },
            { L10PT,   ScoreType.PHYSICS_TEST },

            { L11DemoP, ScoreType.DEMO },
            { L11GT1P,  ScoreType.GAME_TEST_1 },
            { L11GT2P,  ScoreType.GAME_TEST_2 },
            { L11PTP,   ScoreType.PHYSICS_TEST },
            { L11CTP,   ScoreType.COMBINED_TEST },

            { L11DemoX, ScoreType.DEMO },
            { L11GT1X,  ScoreType.GAME_TEST_1 },
            { L11GT2X,  ScoreType.GAME_TEST_2 },
            { L11PTX,   ScoreType.PHYSICS_TEST },
            { L11CTX,   ScoreType.COMBINED_TEST },

            /* point output -> scores */
            // ics
            { IceStormOverallScoreP,  ScoreType.OVERALL_SCORE },
            { IceStormGraphicsScoreP, ScoreType.GRAPHICS_SCORE },
            { IceStormPhysicsScoreP,  ScoreType.PHYSICS_SCORE },

            { IceStormOverallScoreX,  ScoreType.OVERALL_SCORE },
            { IceStormGraphicsScoreX, ScoreType.GRAPHICS_SCORE },
            { IceStormPhysicsScoreX,  ScoreType.PHYSICS_SCORE },

            { IceStormOverallScoreU,  ScoreType.OVERALL_SCORE },
            { IceStormGraphicsScoreU, ScoreType.GRAPHICS_SCORE },
            { IceStormPhysicsScoreU,  ScoreType.PHYSICS_SCORE },

            // cgate
            { CloudGateOverallScore,  ScoreType.OVERALL_SCORE },
            { CloudGateGraphicsScore, ScoreType.GRAPHICS_SCORE },
            { CloudGatePhysicsScore,  ScoreType.PHYSICS_SCORE },

            // firestrike
            // X

            { FireStrikeOverallScoreX, ScoreType.OVERALL_SCORE },
            { FireStrikeGraphicsScoreX, ScoreType.GRAPHICS_SCORE },
            { FireStrikePhysicsScoreX, ScoreType.PHYSICS_SCORE },
            { FireStrikeCombinedScoreX, ScoreType.COMBINED_SCORE },

            { FireStrikeOverallScoreP, ScoreType.OVERALL_SCORE },
            { FireStrikeGraphicsScoreP, ScoreType.GRAPHICS_SCORE },
            { FireStrikePhysicsScoreP, ScoreType.PHYSICS_SCORE },
            { FireStrikeCombinedScoreP, ScoreType.COMBINED_SCORE },
        };

        /// <summary>
        /// TestScores without the overall score: graphics and physics for every test, plus the
        /// combined score for the two FireStrike tests.
        /// </summary>
        public static readonly IDictionary<string, IList<string>> ComponentTestScores = new Dictionary<string, IList<string>>()
        {
            {
                IceStormP, new ReadOnlyCollection<string>(new List<string>()
                {
                    IceStormGraphicsScoreP, IceStormPhysicsScoreP
                })
            },
            {
                IceStormX, new ReadOnlyCollection<string>(new List<string>()
                {
                    IceStormGraphicsScoreX, IceStormPhysicsScoreX
                })
            },
            {
                IceStormU, new ReadOnlyCollection<string>(new List<string>()
                {
                    IceStormGraphicsScoreU, IceStormPhysicsScoreU
                })
            },
            {
                CloudGate, new ReadOnlyCollection<string>(new List<string>()
                {
                    CloudGateGraphicsScore, CloudGatePhysicsScore
                })
            },
            {
                FireStrikeP, new ReadOnlyCollection<string>(new List<string>()
                {
                    FireStrikeGraphicsScoreP, FireStrikePhysicsScoreP, FireStrikeCombinedScoreP
                })
            },
            {
                FireStrikeX, new ReadOnlyCollection<string>(new List<string>()
                {
                    FireStrikeGraphicsScoreX, FireStrikePhysicsScoreX, FireStrikeCombinedScoreX
                })
            }
        };


        /// <summary>
        /// The full score list for each test, with the overall score first. getTestNameByScoreName
        /// searches this table before TestParts.
        /// </summary>
        public static readonly IDictionary<string, IList<string>> TestScores = new Dictionary<string, IList<string>>()
        {
            {
                IceStormP, new ReadOnlyCollection<string>(new List<string>()
                {
                    IceStormOverallScoreP,
                    IceStormGraphicsScoreP,
                    IceStormPhysicsScoreP
                })
            },
            {
                IceStormX, new ReadOnlyCollection<string>(new List<string>()
                {
                    IceStormOverallScoreX,
                    IceStormGraphicsScoreX,
                    IceStormPhysicsScoreX
                })
            },
            {
                IceStormU, new ReadOnlyCollection<string>(new List<string>()
                {
                    IceStormOverallScoreU,
                    IceStormGraphicsScoreU,
                    IceStormPhysicsScoreU
                })
            },
            {
                CloudGate, new ReadOnlyCollection<string>(new List<string>()
                {
                    CloudGateOverallScore,
                    CloudGateGraphicsScore,
                    CloudGatePhysicsScore
                })
            },
            {
                FireStrikeP, new ReadOnlyCollection<string>(new List<string>()
                {
                    FireStrikeOverallScoreP,
                    FireStrikeGraphicsScoreP,
                    FireStrikePhysicsScoreP,
                    FireStrikeCombinedScoreP
                })
            },
            {
                FireStrikeX, new ReadOnlyCollection<string>(new List<string>()
                {
                    FireStrikeOverallScoreX,
                    FireStrikeGraphicsScoreX,
                    FireStrikePhysicsScoreX,
                    FireStrikeCombinedScoreX,
                })
            }
        };

        /// <summary>
        /// The default preset for each test; for example, FireStrikeX maps to PresetL11Extreme and
        /// CloudGate maps to PresetL10.
        /// </summary>
        public static readonly IDictionary<string, string> TestDefaultPresets = new Dictionary<string, string>()
        {
            { IceStormP,  PresetL9Performance },
            { IceStormX,  PresetL9Extreme },
            { IceStormU,  PresetL9Unlimited },
            { CloudGate,  PresetL10  },
            { FireStrikeP, PresetL11Performance },
            { FireStrikeX, PresetL11Extreme },
        };

        /// <summary>
        /// Removes the preset letter by mapping each test to its base name. The three IceStorm
        /// tests share one result, and CloudGate maps to itself.
        /// </summary>
        public static readonly IDictionary<string, string> TestNameWithoutPresetLetter = new Dictionary<string, string>()
        {
            { IceStormP,  IceStorm },
            { IceStormX,  IceStorm },
            { IceStormU,  IceStorm },
            { CloudGate,  CloudGate },
            { FireStrikeP, FireStrike },
            { FireStrikeX, FireStrike },
        };

        #endregion

        /// <summary>
        /// Finds the test that owns a score or part name by scanning TestScores, then TestParts,
        /// and returning the first key whose list contains the name. L11GT1X is not a score name,
        /// so the second loop returns FireStrikeX for it. An unknown name, including
        /// L11Interactive, yields an empty string rather than null.
        /// </summary>
        public static string getTestNameByScoreName(string testPartScoreName)
        {
            foreach (KeyValuePair<string, IList<string>> test in TestScores)
            {
                if (test.Value.Contains(testPartScoreName))
                {
                    return test.Key;
                }
            }
            foreach (KeyValuePair<string, IList<string>> test in TestParts)
            {
                if (test.Value.Contains(testPartScoreName))
                {
                    return test.Key;
                }
            }
            return "";
        }

        /// <summary>
        /// Looks the name up in ScoreNameToScoreType: L11CTX gives COMBINED_TEST,
        /// FireStrikeCombinedScoreX gives COMBINED_SCORE, and any name not in the table gives
        /// UNKNOWN. A null name makes ContainsKey throw ArgumentNullException.
        /// </summary>
        public static ScoreType getScoreTypeByScoreName(string scoreName)
        {
            if (ScoreNameToScoreType.ContainsKey(scoreName))
            {
                return ScoreNameToScoreType[scoreName];
            }
            return ScoreType.UNKNOWN;
        }

        /// <summary>
        /// Checks only the part names from TestParts, so score-level types such as OVERALL_SCORE
        /// never match. For example, FireStrikeP with COMBINED_TEST is true through L11CTP, but
        /// CloudGate with COMBINED_TEST is false. The indexer throws KeyNotFoundException for a
        /// name that is not one of the six tests.
        /// </summary>
        public static bool TestHasScoreType(string testName, ScoreType scoreType)
        {
            foreach (string testPart in TestParts[testName])
            {
                if (getScoreTypeByScoreName(testPart) == scoreType)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Also indexes directly, so a name outside the six tests throws KeyNotFoundException, and
        /// so does a name that is already shortened, such as FireStrike. For example, IceStormU
        /// gives IceStorm.
        /// </summary>
        public static string GetTestNameWithoutPresetLetter(string testName)
        {
            return TestNameWithoutPresetLetter[testName];
        }
    }
}
