using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using Microsoft.CSharp;
using SD.GalbeRa.ApplicationCore;
using SD.GalbeRa.ApplicationCore.CodeGenerationMetaData.Tasks;
using SD.GalbeRa.ApplicationCore.Exceptions;

namespace BRINENOR.Tasks.Base
{
	/// <summary>
	/// Task performer for the task BRINENOR.Tasks.Base.ConsumeLptTemplate. It compiles the .lpt template bound to the templateID parameter (C# code in
	/// &lt;% %&gt; blocks, expressions in &lt;%= %&gt; blocks, all other text emitted as is) and writes its output to the destination folder: one file per
	/// entity for emitType 'allEntities', one file for emitType 'generic'.
	/// </summary>
	/// <remarks>Inside the template, _executingGenerator is the IGenerator running the task, _activeObject the element the output is for (null for 'generic')
	/// and _parameters the task's parameters.</remarks>
	public class LptTemplateConsumer : ITaskPerformer
	{
		#region Class Member Declarations
		private const string RunnerClassName = "LptTemplateRunner";
		private bool _performResult;
		private IGenerator _executingGenerator;
		private ITask _activeTask;
		#endregion


		/// <summary>
		/// Performs the task with the parameters of the task definition.
		/// </summary>
		/// <param name="executingGenerator">Generator which executes this task.</param>
		/// <param name="taskDefinition">Definition of task to perform.</param>
		public void Perform(IGenerator executingGenerator, ITask taskDefinition)
		{
			Perform(executingGenerator, taskDefinition, taskDefinition.Parameters);
		}


		/// <summary>
		/// Performs the task with the parameters specified.
		/// </summary>
		/// <param name="executingGenerator">Generator which executes this task.</param>
		/// <param name="taskDefinition">Definition of task to perform.</param>
		/// <param name="parameters">The parameters for this run.</param>
		public void Perform(IGenerator executingGenerator, ITask taskDefinition, Dictionary<string, TaskParameter> parameters)
		{
			_performResult = false;
			_executingGenerator = executingGenerator;
			_activeTask = taskDefinition;

			string templateID = GetParameterValue(parameters, "templateID");
			string templateFilename = executingGenerator.GetTemplateFilename(templateID);
			string templateContents = executingGenerator.GetTemplateFileContents(templateID);
			if(string.IsNullOrEmpty(templateContents))
			{
				throw new GeneratorAbortException(string.Format("No template is bound to templateID '{0}' for the language, platform and template bindings of this cycle.", templateID), taskDefinition);
			}
			LogLine(string.Format("Compiling template '{0}' ({1}).", templateID, templateFilename), true);
			MethodInfo runMethod = CompileTemplate(templateContents, templateID);

			// the files are written relative to the destination root folder of the cycle. A '\' in the folder is read as the platform's separator.
			string destinationFolder = Path.Combine(executingGenerator.DestinationRootFolder, GetParameterValue(parameters, "destinationFolder").Replace('\\', Path.DirectorySeparatorChar));
			string filenameFormat = GetParameterValue(parameters, "filenameFormat");
			string emitType = GetParameterValue(parameters, "emitType");
			switch(emitType)
			{
				case "allEntities":
					foreach(var entity in executingGenerator.Entities.OrderBy(e => e.Name))
					{
						EmitOutput(runMethod, parameters, entity, Path.Combine(destinationFolder, BuildFilename(filenameFormat, entity.Name)));
					}
					break;
				case "generic":
					EmitOutput(runMethod, parameters, null, Path.Combine(destinationFolder, BuildFilename(filenameFormat, string.Empty)));
					break;
				default:
					throw new GeneratorAbortException(string.Format("The emitType '{0}' isn't supported by the task performer '{1}'.", emitType, this.GetType().FullName), taskDefinition);
			}
			_performResult = true;
		}


		/// <summary>
		/// Runs the compiled template for the element specified and writes the output to the file specified.
		/// </summary>
		/// <param name="runMethod">The run method of the compiled template.</param>
		/// <param name="parameters">The parameters of the task.</param>
		/// <param name="activeObject">The element to emit the output for, null for generic output.</param>
		/// <param name="destinationFilename">The file to write.</param>
		private void EmitOutput(MethodInfo runMethod, Dictionary<string, TaskParameter> parameters, object activeObject, string destinationFilename)
		{
			var output = new StringBuilder();
			var runner = Activator.CreateInstance(runMethod.DeclaringType);
			try
			{
				runMethod.Invoke(runner, new object[] { _executingGenerator, parameters, activeObject, output });
			}
			catch(TargetInvocationException ex)
			{
				throw new GeneratorAbortException(string.Format("The template failed while producing '{0}': {1}", destinationFilename, ex.InnerException.Message), _activeTask, ex.InnerException);
			}
			string folder = Path.GetDirectoryName(destinationFilename);
			if(!Directory.Exists(folder))
			{
				Directory.CreateDirectory(folder);
			}
			File.WriteAllText(destinationFilename, output.ToString(), Encoding.UTF8);
			_executingGenerator.AddFileToDestinationFilenamesCache(destinationFilename);
			LogLine(string.Format("File '{0}' written.", destinationFilename), false);
		}


		/// <summary>
		/// Converts the template into the C# source of a runner class, compiles it and returns its Run method.
		/// </summary>
		/// <param name="templateContents">The template contents.</param>
		/// <param name="templateID">The template ID, used in error messages.</param>
		/// <returns>the Run(IGenerator, Dictionary&lt;string, TaskParameter&gt;, object, StringBuilder) method of the compiled runner class</returns>
		private MethodInfo CompileTemplate(string templateContents, string templateID)
		{
			string runnerSource = ProduceRunnerSource(templateContents);
			var providerOptions = new Dictionary<string, string> { { "CompilerVersion", "v4.0" } };
			var compilerParams = new CompilerParameters();
			compilerParams.GenerateInMemory = false;
			compilerParams.OutputAssembly = Path.Combine(Path.GetTempPath(), string.Format("LptTA{0}.dll", Guid.NewGuid().ToString("N")));
			compilerParams.CompilerOptions = "/t:library";
			compilerParams.IncludeDebugInformation = _executingGenerator.AlwaysBuildTemplatesUsingDebugBuild;
			foreach(string location in GetAssembliesToReference())
			{
				compilerParams.ReferencedAssemblies.Add(location);
			}
			CompilerResults results;
			using(var compiler = new CSharpCodeProvider(providerOptions))
			{
				results = compiler.CompileAssemblyFromSource(compilerParams, runnerSource);
			}
			if(results.Errors.HasErrors)
			{
				foreach(CompilerError error in results.Errors)
				{
					LogLine(string.Format("Template '{0}', line {1}: {2} {3}", templateID, error.Line, error.ErrorNumber, error.ErrorText), false);
				}
				throw new GeneratorAbortException(string.Format("The template '{0}' couldn't be compiled. See the log for the errors.", templateID), _activeTask);
			}
			return results.CompiledAssembly.GetType(RunnerClassName).GetMethod("Run");
		}


		/// <summary>
		/// Produces the source of the runner class for the template: text outside the blocks is appended as is, &lt;%= expression %&gt; appends the
		/// expression's value and &lt;% code %&gt; is placed in the Run method as is.
		/// </summary>
		/// <param name="templateContents">The template contents.</param>
		/// <returns>the C# source of the runner class</returns>
		internal static string ProduceRunnerSource(string templateContents)
		{
			var source = new StringBuilder();
			source.AppendLine("using System;");
			source.AppendLine("using System.Collections.Generic;");
			source.AppendLine("using System.IO;");
			source.AppendLine("using System.Linq;");
			source.AppendLine("using System.Text;");
			source.AppendLine("using SD.GalbeRa.ApplicationCore;");
			source.AppendLine("using SD.GalbeRa.ApplicationCore.CodeGenerationMetaData.Tasks;");
			source.AppendLine("using SD.GalbeRa.ApplicationCore.EntityModel;");
			source.AppendLine("using SD.GalbeRa.ApplicationCore.ProjectClasses;");
			source.AppendFormat("public class {0}\n{{\n", RunnerClassName);
			source.AppendLine("public void Run(IGenerator _executingGenerator, Dictionary<string, TaskParameter> _parameters, object _activeObject, StringBuilder __outputWriter)\n{");
			int index = 0;
			while(index < templateContents.Length)
			{
				int blockStart = templateContents.IndexOf("<%", index, StringComparison.Ordinal);
				if(blockStart < 0)
				{
					AppendText(source, templateContents.Substring(index));
					break;
				}
				AppendText(source, templateContents.Substring(index, blockStart - index));
				int blockEnd = templateContents.IndexOf("%>", blockStart + 2, StringComparison.Ordinal);
				if(blockEnd < 0)
				{
					throw new ApplicationException(string.Format("The block starting at position {0} in the template isn't closed with '%>'.", blockStart));
				}
				string block = templateContents.Substring(blockStart + 2, blockEnd - blockStart - 2);
				if(block.StartsWith("=", StringComparison.Ordinal))
				{
					source.AppendFormat("__outputWriter.Append({0});\n", block.Substring(1).Trim());
				}
				else
				{
					source.AppendLine(block);
				}
				index = blockEnd + 2;
			}
			source.AppendLine("}\n}");
			return source.ToString();
		}


		/// <summary>
		/// Appends the statement which emits the text specified as is.
		/// </summary>
		private static void AppendText(StringBuilder source, string text)
		{
			if(text.Length <= 0)
			{
				return;
			}
			source.AppendFormat("__outputWriter.Append(@\"{0}\");\n", text.Replace("\"", "\"\""));
		}


		/// <summary>
		/// Gets the locations of the assemblies the template code is compiled against: the application core and the assemblies it references.
		/// </summary>
		private static IEnumerable<string> GetAssembliesToReference()
		{
			var toReturn = new HashSet<string>(StringComparer.OrdinalIgnoreCase) { typeof(System.Linq.Enumerable).Assembly.Location };
			var coreAssembly = typeof(IGenerator).Assembly;
			toReturn.Add(coreAssembly.Location);
			foreach(var referencedName in coreAssembly.GetReferencedAssemblies())
			{
				var referenced = Assembly.Load(referencedName);
				if(!string.IsNullOrEmpty(referenced.Location))
				{
					toReturn.Add(referenced.Location);
				}
			}
			return toReturn;
		}


		/// <summary>
		/// Builds the filename from the format specified: [elementName] becomes the element name, [extension] the file extension of the language
		/// of the cycle.
		/// </summary>
		private string BuildFilename(string filenameFormat, string elementName)
		{
			return filenameFormat.Replace("[elementName]", elementName).Replace("[extension]", _executingGenerator.LanguageToUse.FileExtension);
		}


		/// <summary>
		/// Gets the value of the parameter specified, or an empty string if it isn't there.
		/// </summary>
		private static string GetParameterValue(Dictionary<string, TaskParameter> parameters, string name)
		{
			TaskParameter parameter;
			if(!parameters.TryGetValue(name, out parameter) || (parameter.Value == null))
			{
				return string.Empty;
			}
			return parameter.Value;
		}


		/// <summary>
		/// Logs the line specified through the log line handler, if one is set.
		/// </summary>
		private void LogLine(string lineToLog, bool isVerboseMessage)
		{
			if(this.LogLineHandlerToUse != null)
			{
				this.LogLineHandlerToUse(lineToLog, "LptTemplateConsumer", isVerboseMessage, true);
			}
		}


		#region Class Property Declarations
		/// <summary>
		/// Gets the value if the execution of this task is rewarded by success or by failure.
		/// </summary>
		public bool PerformResult
		{
			get { return _performResult; }
		}

		/// <summary>
		/// Gets the executing generator.
		/// </summary>
		public IGenerator ExecutingGenerator
		{
			get { return _executingGenerator; }
		}

		/// <summary>
		/// Gets the active task during performer run.
		/// </summary>
		public ITask ActiveTask
		{
			get { return _activeTask; }
		}

		/// <summary>
		/// Gets/sets the log line handler to use.
		/// </summary>
		public LogLineInApplicationOutputCallBack LogLineHandlerToUse { get; set; }
		#endregion
	}
}
