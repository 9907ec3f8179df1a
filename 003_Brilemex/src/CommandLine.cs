/*
 * Reads the process arguments as a sequence of registered commands and runs them one after another
 * inside a Unity coroutine. Each command pairs space-separated aliases and parameter placeholders
 * with a description and an action that returns an IEnumerator. Synchronous actions are wrapped so
 * that they return an empty enumerator. CreateCommandLoop matches each token to a command, slices
 * off as many arguments as that command declares, yields the action, then waits until the
 * project's layout task and the loading overlay are both finished. The video import and export
 * commands are multi-frame coroutines that poll asynchronous tasks and Unity's VideoPlayer.
 */
using System;
using System.IO;
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Video;

namespace Brilemex
{
    public sealed class CommandLine
    {
        /// <summary>
        /// The order of entries sets both the order of the help text and which command FindIndex
        /// returns first when aliases overlap.
        /// </summary>
        readonly List<CliCommand> commands;

        public CommandLine()
        {
            // Each entry gives its aliases, its parameter placeholders, its description and its
            // action; the CliCommand constructor splits the first two strings on spaces.
            commands = new()
            {
                new (
                    "-h --help",
                    "",
                    "Displays this help message.",
                    (currentProject,_)=>
                    {
                        var message = new System.Text.StringBuilder();
                        message.AppendLine("Brilemex CLI");
                        message.AppendLine("Command-line interface for batch processing, rendering, and managing Brilemex projects.");
                        message.AppendLine();
                        message.AppendLine("USAGE:");
                        message.AppendLine("    Brilemex.exe [project_file_path] [commands...]");
                        message.AppendLine();
                        message.AppendLine("DESCRIPTION:");
                        message.AppendLine("    If the first argument is a valid file path and not a registered flag, the application");
                        message.AppendLine("    will automatically open that project (useful for file associations).");
                        message.AppendLine();
                        message.AppendLine("    Commands are processed sequentially from left to right. Background tasks (like importing,");
                        message.AppendLine("    exporting, or mocap) will block the queue until finished. The application remains open");
                        message.AppendLine("    after executing all commands unless the --quit flag is explicitly provided.");
                        message.AppendLine();
                        message.AppendLine("COMMANDS:");
                        // The lambda reads the commands field when the help command runs, not when
                        // the constructor runs, so by then the list is complete and includes the
                        // help command itself.
                        foreach (var c in commands)
                        {
                            var aliases = string.Join(", ", c.Aliases);
                            var args = string.Join(" ", c.Parameters);
                            var left = string.IsNullOrWhiteSpace(args) ? $"    {aliases}" : $"    {aliases} {args}";
                            message.AppendLine(left);
                            // Descriptions are split on line breaks so that a multi-line
                            // description, such as the one for calibrate, gets each line indented
                            // separately; blank pieces are dropped.
                            foreach (var line in c.Description.Split(new[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries)) message.AppendLine($"        {line.Trim()}");
                            message.AppendLine();
                        }
                        message.AppendLine("EXAMPLES:");
                        message.AppendLine("    1. Open a project, set In/Out frames, export, and close the app:");
                        message.AppendLine("       Brilemex.exe -p \"C:\\Projects\\dance.brilemex\" -i 100 -o 500 -e \"C:\\Exports\\dance_out.fbx\" -q");
                        message.AppendLine();
                        message.AppendLine("    2. Process a video start to finish (Import -> Calibrate Take 0 at Frame 0 -> Mocap -> Save -> Quit):");
                        message.AppendLine("       Brilemex.exe -v \"C:\\Videos\\input.avi\" -c 0 0 -m 1 -s \"C:\\Projects\\processed.brilemex\" -q");
                        message.AppendLine();
                        message.AppendLine("    3. Open a project via file association and immediately run mocap (leaving app open for review):");
                        message.AppendLine("       Brilemex.exe \"C:\\Projects\\raw_video.brilemex\" -m");
                        Debug.Log("[CLI]\n" + message.ToString());
                        currentProject.IsDirty = true;
                        Application.Quit();
                    }
                ),
                new (
                    "-p --open-project",
                    "<Path>",
                    "Loads an existing project from the specified file path.",
                    (currentProject,args)=>
                    {
                        // The loop only calls an action once enough tokens remain for its declared
                        // parameters, so args[0] exists here.
                        currentProject.LoadProject(args[0]);
                    }
                ),
                new (
                    "-s --save-project",
                    "<Path>",
                    "Saves the current project to the specified file path.",
                    (currentProject,args)=>
                    {
                        currentProject.SaveProjectToPath(args[0]);
                    }
                ),
                new (
                    "-i --set-in",
                    "<Frame>",
                    "Sets the Timeline In point to the specified frame number.",
                    (currentProject,args)=>
                    {
                        // The command is given the current In and Out together with the parsed
                        // frame; a token that is not an integer makes int.Parse throw a
                        // FormatException.
                        UndoHistory.RunCommand(new SetTimelineInCommand(currentProject.Model.In,currentProject.Model.Out,int.Parse(args[0])));
                    }
                ),
                new (
                    "-o --set-out",
                    "<Frame>",
                    "Sets the Timeline Out point to the specified frame number.",
                    (currentProject,args)=>
                    {
                        UndoHistory.RunCommand(new SetTimelineOutCommand(currentProject.Model.In,currentProject.Model.Out,int.Parse(args[0])));
                    }
                ),
                new (
                    "-a --add-clip",
                    "<TakeIndex>",
                    "Inserts the take at the specified TakeIndex (0-based integer) into the timeline.",
                    (currentProject,args)=>
                    {
                        // The take index is 0-based, so "-a 0" inserts the first take in
                        // ProjectData.Takes.
                        UndoHistory.RunCommand(new TakeInsertCommand(currentProject,currentProject.Timeline,false,currentProject.ProjectData.Takes[int.Parse(args[0])],-1,false,false));
                    }
                ),
                new (
                    "-c --calibrate",
                    "<TakeIndex> <Frame>",
                    "Starts calibration for a specific take. Requires the TakeIndex (0-based integer)\nand the Frame number to calibrate on.",
                    (currentProject,args)=>
                    {
                        // The calibration is handed to Layout.StartTask. The wait that follows
                        // every command polls Layout.IsTaskRunning, so later commands run only
                        // after calibration finishes.
                        currentProject.Layout.StartTask(currentProject.Mode.CalibrateFrame(currentProject.ProjectData.Takes[int.Parse(args[0])],int.Parse(args[1])));
                    }
                ),
                new (
                    "-v --import_video",
                    "<Path>",
                    "Imports a video file, creates a take, and automatically adds it to the timeline.",
                    ImportVideo
                ),
                new (
                    "-e --export",
                    "<Path>",
                    "Exports the project to the specified path. Validates that clips exist within\nthe timeline's current In/Out range before exporting.",
                    Export
                ),
                new (
                    "-m --mocap",
                    "<Pipeline>",
                    "Runs the motion capture process on the current timeline with a mocap pipeline (1 - Geppetto v1, 2 - Geppetto v2).",
                    (currentProject,args)=>
                    {
                        var pipeline=int.Parse(args[0]);
                        // The 1-based pipeline number is shifted onto the enum, so "-m 1" stores
                        // value 0 and "-m 2" stores value 1.
                        Settings.CurrentPipeline.Value=(MocapTools.MocapVersion)(pipeline-1);
                        MocapTools.ApplyMocapToClips(currentProject);
                    }
                ),
                new (
                    "-q --quit",
                    "",
                    "Quits the application. Typically placed at the end of an automation sequence.",
                    (currentProject,_)=>
                    {
                        currentProject.IsDirty=true;
                        Application.Quit();
                    }
                ),
            };
        }

        /// <summary>
        /// The first raw argument is skipped, and everything after it is treated as project path or
        /// command tokens.
        /// </summary>
        public IEnumerator CreateCommandLoop(CurrentProject project, string[] rawArgs)
        {
            string[] args = rawArgs.Skip(1).ToArray();
            if (args.Length == 0) yield break;
            // This branch handles the file-association case. When the first token is not an alias
            // and names an existing file, that file is loaded and the loop ends. For example, in
            // "project.brilemex -m" the -m is never run.
            if(!IsKnownCommand(args[0]) && File.Exists(args[0]))
            {
                project.LoadProject(args[0]);
                yield break;
            }
            // The index is advanced by hand because each command consumes a variable number of
            // following tokens.
            for (int commandIndex = 0; commandIndex < args.Length;)
            {
                string cmd = args[commandIndex++];
                // Aliases are matched case-insensitively, so "--QUIT" finds the quit command.
                // Tokens that match nothing, including stray arguments, are skipped one at a time.
                var command = commands.FindIndex(c => c.Aliases.Contains(cmd, StringComparer.OrdinalIgnoreCase));
                if (command < 0) continue;
                var command_ = commands[command];
                // Suppose the last token is "-c" with a single "0" after it. Then commandIndex + 2
                // exceeds args.Length, the error is logged, and the loop stops, so no later token
                // runs.
                if (commandIndex + command_.Parameters.Length > args.Length)
                {
                    Debug.LogError($"[CLI] Command '{cmd}' expects {command_.Parameters.Length} argument(s) but only {args.Length - commandIndex} remaining. Skipping.");
                    break;
                }
                // For args ["-i","100","-o","500"], "-i" is read at index 0, leaving commandIndex
                // at 1. The slice is ["100"], and commandIndex then moves to 2, where "-o" is
                // read.
                var cmdArgs = args[commandIndex..(commandIndex + command_.Parameters.Length)];
                commandIndex += command_.Parameters.Length;
                Debug.Log("[CLI] Executing '" + cmd + "' with arguments: [" + string.Join(", ", cmdArgs) + "]");
                // Unity runs a yielded IEnumerator as a nested coroutine and resumes this loop
                // only when it ends. Multi-frame commands such as import and export therefore
                // finish before the next token is read.
                yield return command_.Action(project, cmdArgs);
                // Every command is followed by this wait, so tasks a command starts in the
                // background hold back the next command.
                yield return WaitMocapCoroutines(project);
            }
            Debug.Log("[CLI] All commands finished.");
        }

        /// <summary>
        /// CliCommand is an immutable description of one command. Its Parameters array only sets
        /// how many tokens are consumed; the placeholder names appear only in the help text.
        /// </summary>
        class CliCommand
        {
            public readonly string[] Aliases;
            public readonly string[] Parameters;
            public readonly string Description;
            public readonly Func<CurrentProject, string[], IEnumerator> Action;

            /// <summary>
            /// The adapter runs the synchronous action at the moment Action is invoked. It then
            /// returns an empty enumerator, so yielding that enumerator completes at once.
            /// </summary>
            public CliCommand(string aliases, string parameters, string description, Action<CurrentProject, string[]> action) : this(aliases, parameters, description, (currentProject, args) => { action(currentProject, args); return Enumerable.Empty<object>().GetEnumerator(); }) { }
            public CliCommand(string aliases, string parameters, string description, Func<CurrentProject, string[], IEnumerator> action)
            {
                // "-h --help" becomes ["-h","--help"]. An empty parameter string becomes an empty
                // array, so a command like quit consumes no tokens.
                this.Aliases = aliases.Split(" ", StringSplitOptions.RemoveEmptyEntries);
                this.Parameters = parameters.Split(" ", StringSplitOptions.RemoveEmptyEntries);
                this.Description = description;
                this.Action = action;
            }
        }

        /// <summary>
        /// The video is first probed for its size, rate and frame count. Unity's VideoPlayer then
        /// tries to prepare it, and if preparation reports an error the file is converted with
        /// ffmpeg and probed again. The result is added as a take and inserted on the timeline.
        /// </summary>
        static IEnumerator ImportVideo(CurrentProject currentProject, string[] args)
        {
            var videoPath = args[0];
            if (!File.Exists(videoPath)) { Debug.LogError("[CLI] Video file not found: " + videoPath); yield break; }
            // The probe task is polled once per frame, so the coroutine yields without blocking
            // the main thread.
            var metadataTask = VideoReader.ProbeVideoAsync(videoPath, default);
            while (!metadataTask.IsCompleted) yield return null;
            if (metadataTask.IsFaulted) { Debug.LogError("[CLI] Failed to read video metadata: " + metadataTask.Exception?.InnerException?.Message); yield break; }
            var (width, height, fps, frameCount) = metadataTask.Result;
            // The pooled player only tests whether Unity can open the file. Rendering and audio
            // are disabled, and the wait ends either when the player is prepared or when
            // errorReceived stores a message.
            var player = VideoPlayerPool.Rent();
            string? loadError = null;
            player.renderMode = VideoRenderMode.APIOnly;
            player.audioOutputMode = VideoAudioOutputMode.None;
            player.errorReceived += (_, error) => loadError = error;
            player.url = videoPath; player.Prepare();
            while (!player.isPrepared && loadError == null) yield return null;
            VideoPlayerPool.Return(player);
            var convertedVideoPath = videoPath;
            // A load error from the VideoPlayer is what sends the video to ffmpeg. The take then
            // points at the converted path, and its metadata is read from the converted file.
            if (loadError != null)
            {
                Debug.Log("[CLI] Video format not directly supported, converting via ffmpeg...");
                var convertTask = FfmpegTools.ConvertVideoAsync(videoPath, null, null, null, default, null);
                while (!convertTask.IsCompleted) yield return null;
                if (convertTask.IsFaulted) { Debug.LogError("[CLI] Video conversion failed: " + convertTask.Exception?.InnerException?.Message); yield break; }
                convertedVideoPath = convertTask.Result;
                Debug.Log("[CLI] Video converted to '" + convertedVideoPath + "'");
                metadataTask = VideoReader.ProbeVideoAsync(convertedVideoPath, default);
                while (!metadataTask.IsCompleted) yield return null;
                (width, height, fps, frameCount) = metadataTask.Result;
            }
            // The selected brilemex is used if there is one, otherwise the first one. If the
            // project has none, this is null.
            var brilemex = currentProject.ProjectData.SelectedBrilemex ?? currentProject.ProjectData.Brilemexs.FirstOrDefault();
            // The probed frame rate is wrapped in a Timebase, and the take is linked to the
            // brilemex chosen above, which may be null.
            var imported = currentProject.ProjectData.AddTake(convertedVideoPath, width, height, new Timebase(fps), frameCount, brilemex);
            // The new take is selected and handed to the insert, which places it as a clip.
            currentProject.ProjectData.SelectedTake = imported;
            Debug.Log("[CLI] Imported video as take '" + imported.Name + "'");
            // Inactive objects are included in the search, so the TimelinePlayback is found even
            // when its GameObject is disabled.
            var playback = UnityEngine.Object.FindAnyObjectByType<TimelinePlayback>(FindObjectsInactive.Include);
            UndoHistory.RunCommand(new TakeInsertCommand(currentProject, playback, false, imported, -1, false, false));
            Debug.Log($"[CLI] Added take '{imported.Name}' to timeline at frame {currentProject.Model.CurrentFrame}");
        }

        static IEnumerator Export(CurrentProject currentProject, string[] args)
        {
            var exportPath = args[0];
            var timeline = currentProject.Model;
            // A missing In counts as frame 0 and a missing Out as the timeline's Duration, so an
            // unset range covers the whole timeline.
            var inFrame = timeline.In ?? 0;
            var outFrame = timeline.Out ?? timeline.Duration;
            bool hasRange = false;
            // This is a half-open overlap test. With In 100 and Out 500, a clip spanning 480 to
            // 600 counts, but one starting at 500 does not. Both loops stop at the first
            // overlapping clip.
            foreach (var track in timeline.Tracks) { foreach (var clip in track.Clips) { if (clip.Begin < outFrame && inFrame < clip.EndFrame) { hasRange = true; break; } } if (hasRange) break; }
            if (!hasRange) { Debug.LogError("[CLI] No clips within in/out range to export."); yield break; }
            // The export runs through the selection. The task wait that follows lets the file be
            // written before its existence is checked.
            currentProject.Selection.ExportAnimation(exportPath);
            Debug.Log("[CLI] Exporting project to '" + exportPath + "'");
            yield return WaitMocapCoroutines(currentProject);
            if (File.Exists(exportPath)) Debug.Log("[CLI] Export complete: '" + exportPath + "'");
            else Debug.LogError("[CLI] Export may have failed — file not found: '" + exportPath + "'");
        }


        /// <summary>
        /// This uses the same case-insensitive comparison as the lookup in CreateCommandLoop, so
        /// the two agree on what counts as a command.
        /// </summary>
        bool IsKnownCommand(string cmd) => commands.Any(c => c.Aliases.Any(a => a.Equals(cmd, StringComparison.OrdinalIgnoreCase)));

        static IEnumerator WaitMocapCoroutines(CurrentProject currentProject)
        {
            // Five frames pass unconditionally before polling starts, so a task or overlay that
            // appears only a frame or more after the command returns is still waited for.
            for (int i = 0; i < 5; i++) yield return null;
            while (currentProject.Layout.IsTaskRunning || LoadingOverlay.IsDisplayed) yield return null;
        }
    }
}
