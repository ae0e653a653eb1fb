/*
 * Runs an automatic code generation cycle for the current project after it has been saved.
 * StartCycle creates a controller and queues RunCodeGenerationCycle on the code generation queue
 * of the parallel work broker. That method checks the project and its auto-generate flag, copies
 * the project file into a new temporary directory, and starts the command-line generator on the
 * copy with its standard output redirected. ParseGeneratorOutput turns that output into messages,
 * progress calls and a list of VS project filenames. The post-process callback gets that list only
 * when the generator exits with code 0, and the temporary copy is then deleted.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Diagnostics;
using SD.GalbeRa.ApplicationCore.Configuration;
using SD.GalbeRa.ApplicationCore.MessageReporting;
using SD.GalbeRa.ApplicationCore.Parallelization;
using SD.GalbeRa.Core;
using BRINENOR.Tools.BCLExtensions.CollectionsRelated;

namespace SD.GalbeRa.ApplicationCore.Automation
{
    public class AutoCodeGenController
    {
        /// <summary>
        /// States of reading the generator's text output.
        /// </summary>
        private enum StdOutputReadState
        {
            /// <summary>
            /// The generator's output is read line by line. Outside any marked section, only "#NT:"
            /// lines are acted on and all other lines are dropped.
            /// </summary>
            Default = 0,
            LogLineRead,
            VsProjFilenamesRead,
            ExceptionInfoRead
        }

        /// <summary>
        /// Keyed by ProgressCallBack. The value is cast with "as" to Action or Action&lt;int&gt;,
        /// so a value of another delegate type is skipped without error.
        /// </summary>
        private Dictionary<ProgressCallBack, object> _progressCallbacks;

        /// <summary>
        /// May be null. It is invoked only on exit code 0, with the filenames collected from the
        /// "#VPS" section.
        /// </summary>
        private Action<List<string>> _postProcessCallback;

        public AutoCodeGenController(Dictionary<ProgressCallBack, object> progressCallbacks, Action<List<string>> postProcessCallback)
        {
            _progressCallbacks = progressCallbacks;
            _postProcessCallback = postProcessCallback;
        }

        /// <summary>
        /// Returns at once. The cycle runs later on a broker thread, so the caller gets no result
        /// or completion signal; results arrive only through messages and the callbacks.
        /// </summary>
        public static void StartCycle(Dictionary<ProgressCallBack, object> progressCallbacks, Action<List<string>> postProcessCallback)
        {
            var controller = new AutoCodeGenController(progressCallbacks, postProcessCallback);
            
            ParallelWorkBrokerSingleton.GetInstance().QueueWork(() => controller.RunCodeGenerationCycle(), DispatchQueueType.CodeGenerationQueue);
        }

        internal void RunCodeGenerationCycle()
        {
            MessageManagerSingleton.GetInstance().DispatchNormalMessage("AutoCodeGenController", "Start of auto code generation cycle");
            // The current project is read when the queued work runs, not when StartCycle was
            // called.
            var actualProject = CoreStateSingleton.GetInstance().CurrentProject;
            // after the actual project is saved, the settings for automatic code generation are checked. If true, the CG process will start
            if(actualProject == null)
            {
                return;
            }

            if(!actualProject.Properties.AutomaticallyGenerateSourceCodeOnProjectSave)
            {
                return;
            }

            // the source code generation cycle will copy the just saved project and run it. This is needed because otherwise we'll get
            // a readonly problem due to the already running designerbase. 
            var originalFilename = actualProject.Properties.ProjectLocationPathFilename;
            if(!File.Exists(originalFilename))
            {
                MessageManagerSingleton.GetInstance().DispatchNormalMessage("AutoCodeGenController", "End of auto code generation cycle: project file just saved not found!", true, false);
                return;
            }

            // get all derived model names
            var derivedModelNames = actualProject.DerivedModels.Select(dm=>dm.Name).ToList();

            // copy the project and store some info so we can run the codegen process on the copy. 
            string tempCopyFilename = string.Empty;
            string tempCopyDir = string.Empty;
            try
            {
                // The project file is copied into a freshly created temporary directory, keeping its file name.
                tempCopyDir = Path.GetRandomFileName().Replace(".", "");
                tempCopyDir = Path.Combine(Path.GetTempPath(), tempCopyDir);
                Directory.CreateDirectory(tempCopyDir);

                tempCopyFilename = Path.Combine(tempCopyDir, Path.GetFileName(originalFilename));
                // File.Copy without overwrite. This cannot collide because the directory was
                // created just before.
                File.Copy(originalFilename, tempCopyFilename);
                if(!File.Exists(tempCopyFilename))
                {
                    MessageManagerSingleton.GetInstance().DispatchNormalMessage("AutoCodeGenController", "End of auto code generation cycle. Temp copy not found!", true, false);
                    return;
                }
            }
            catch(Exception ex)
            {
                // A failure while creating the directory or copying the file ends the cycle before
                // the generator is started.
                MessageManagerSingleton.GetInstance().DispatchNormalMessage("AutoCodeGenController", "End of auto code generation cycle. {0} exception occurred during file copy: {1}", true, false, ex.GetType().Name, ex.Message);
                return;
            }

            var startupPath = CoreStateSingleton.GetInstance().ApplicationStartupPath;
            // The generator executable is resolved from the application startup path. The working
            // directory is set to the same path, so relative paths the generator uses resolve
            // there.
            var psi = new ProcessStartInfo(Path.Combine(startupPath, ApplicationConstants.CliGeneratorFileName));
            psi.UseShellExecute = false;
            psi.CreateNoWindow = true;
            psi.WorkingDirectory = startupPath;
            psi.RedirectStandardOutput = true;
            // The generator runs on the temporary copy. The original filename is also passed,
            // after -d.
            psi.Arguments = ConstructCliArguments(tempCopyFilename, derivedModelNames, originalFilename);
            using(var process = Process.Start(psi))
            {
                // The output is read to its end before waiting for the process. ReadLine returns
                // null only once the generator closes its output, so the pipe cannot fill up and
                // stall the child process while nobody reads it.
                var postProcessVsProjFilenames = ParseGeneratorOutput(process.StandardOutput);
                process.WaitForExit(ApplicationConstants.CliGeneratorTimeOutInMS);
                // Code 0 is success, 1 is a general error and 2 is an invalid project. Any other
                // exit code produces no message.
                switch(process.ExitCode)
                {
                    case 0:
                        MessageManagerSingleton.GetInstance().DispatchNormalMessage("AutoCodeGenController", "The auto code generation process completed successfully.", false, true);
                        if(_postProcessCallback != null)
                        {
                            _postProcessCallback(postProcessVsProjFilenames);
                        }
                        break;
                    case 1:
                        MessageManagerSingleton.GetInstance().DispatchNormalMessage("AutoCodeGenController", "The auto code generation process exited with code 1. An error occurred.", true, true);
                        break;
                    case 2:
                        MessageManagerSingleton.GetInstance().DispatchNormalMessage("AutoCodeGenController", "The auto code generation process couldn't continue as the project isn't valid. See the errors and warnings pane for details.", true, true);
                        break;
                }
            }

            // cleanup the temp copy
            try
            {
                // The non-recursive Directory.Delete requires an empty directory, so the copied
                // file has to be removed first.
                File.Delete(tempCopyFilename);
                Directory.Delete(tempCopyDir);
            }
            catch(Exception ex)
            {
                MessageManagerSingleton.GetInstance().DispatchNormalMessage("AutoCodeGenController", "End of auto code generation cycle. {0} exception occurred during temp file delete: {1}", ex.GetType().Name, ex.Message);
            }
            // we're done, report this to the messagemanager
            MessageManagerSingleton.GetInstance().DispatchNormalMessage("AutoCodeGenController", "End of auto code generation cycle.");
        }

        /// <summary>
        /// Example: temp copy "C:\Tmp\ab\P.proj", models A and B, original "D:\P.proj" give: -p
        /// "C:\Tmp\ab\P.proj" -m modelname= -m "modelname=A" -m "modelname=B" -d "D:\P.proj". The
        /// bare "-m modelname=" is written even when there are no derived models.
        /// </summary>
        private string ConstructCliArguments(string tempCopyFilename, List<string> derivedModelNames, string originalFilename)
        {
            var toReturn = new StringBuilder();
            toReturn.AppendFormat("-p \"{0}\" -m modelname=", tempCopyFilename);
            foreach(var name in derivedModelNames)
            {
                // Embedded quotes are escaped as \" so each name stays one argument. A null name
                // becomes an empty value.
                toReturn.AppendFormat(" -m \"modelname={0}\"", (name ?? string.Empty).Replace("\"", "\\\""));
            }
            toReturn.AppendFormat(" -d \"{0}\"", originalFilename);
            return toReturn.ToString();
        }


        /// <summary>
        /// Parses the generator output by reading the given input stream. The output is read and redirected to the 
        /// message manager or, for VS project reload lines, collected and returned.
        /// </summary>
        /// <param name="generatorOutputStream">The generator output stream.</param>
        /// <returns>the VS project filenames reported by the generator</returns>
        private List<string> ParseGeneratorOutput(StreamReader generatorOutputStream)
        {
            // Marker lines are matched before the state is checked, so a marker is never collected
            // as content. "#LS"/"#LE", "#ES"/"#EE" and "#VPS"/"#VPE" open and close sections, and
            // "*" advances progress in any state.
            StdOutputReadState state = StdOutputReadState.Default;
            List<string> verboseOutput = new List<string>();
            List<string> exceptionOutput = new List<string>();
            List<string> solutionFilenames = new List<string>();
            // These header lines become the first line of every dispatched log or exception
            // message. The lists are never cleared, so a second "#LS"..."#LE" block dispatches the
            // earlier lines again along with the new ones.
            verboseOutput.Add("Code generation Log: ");
            exceptionOutput.Add("Exception full details:");
            string result = generatorOutputStream.ReadLine();
            while(result != null)
            {
                switch(result)
                {
                    case "#LE":
                        MessageManagerSingleton.GetInstance().DispatchNormalMessage("AutoCodeGenController", string.Join(Environment.NewLine, verboseOutput.ToArray()), false, false);
                        state = StdOutputReadState.Default;
                        break;
                    // Nothing is dispatched here. The collected filenames stay in the list that is
                    // returned.
                    case "#VPE":
                        state = StdOutputReadState.Default;
                        break;
                    case "#EE":
                        // Dispatched like the log block, but with the first flag set to true.
                        MessageManagerSingleton.GetInstance().DispatchNormalMessage("AutoCodeGenController", string.Join(Environment.NewLine, exceptionOutput.ToArray()), true, false);
                        state = StdOutputReadState.Default;
                        break;
                    case "#LS":
                        state = StdOutputReadState.LogLineRead;
                        break;
                    case "#VPS":
                        state = StdOutputReadState.VsProjFilenamesRead;
                        break;
                    case "#ES":
                        state = StdOutputReadState.ExceptionInfoRead;
                        break;
                    case "*":
                        ReportTaskCompletion();
                        break;
                    default:
                        switch(state)
                        {
                            case StdOutputReadState.Default:
                                // check for number of tasks mod
                                if(result.StartsWith("#NT:"))
                                {
                                    // For example, "#NT:12" sets the number of tasks to 12.
                                    ReportTasksInit(result);
                                }
                                break;
                            case StdOutputReadState.LogLineRead:
                                verboseOutput.Add(result);
                                break;
                            case StdOutputReadState.ExceptionInfoRead:
                                exceptionOutput.Add(result);
                                break;
                            case StdOutputReadState.VsProjFilenamesRead:
                                solutionFilenames.Add(result);
                                break;
                        }
                        break;
                }
                result = generatorOutputStream.ReadLine();
            }
            // Filenames are returned in the order received. The list is empty if no "#VPS" section
            // was sent.
            return solutionFilenames;
        }


        /// <summary>
        /// Reports the task completion.
        /// </summary>
        private void ReportTaskCompletion()
        {
            // Called once per "*" line, so the generator drives progress one task at a time.
            var action = _progressCallbacks.GetValue(ProgressCallBack.AutomaticVsActionIncreaseProgressWithOne) as Action;
            if(action == null)
            {
                return;
            }
            action();
        }


        /// <summary>
        /// Reports the tasks init.
        /// </summary>
        /// <param name="receivedLine">The received line.</param>
        private void ReportTasksInit(string receivedLine)
        {
            if(string.IsNullOrWhiteSpace(receivedLine) || !receivedLine.StartsWith("#NT:") || receivedLine.Length<4)
            {
                return;
            }
            int numberOfTasks;
            // Substring(4) skips the "#NT:" prefix. "#NT:" alone or "#NT:x" fails to parse and
            // nothing is reported. "#NT: 7" yields 7, because int.TryParse accepts leading
            // whitespace.
            if(!int.TryParse(receivedLine.Substring(4), out numberOfTasks))
            {
                return;
            }
            var action = _progressCallbacks.GetValue(ProgressCallBack.AutomaticVsActionSetNumberOfTasks) as Action<int>;
            if(action == null)
            {
                return;
            }
            action(numberOfTasks);
        }
    }
}
