using System;
using System.Collections.Generic;
using System.Linq;

namespace SD.GalbeRa.Tools.CommandLineGenerator
{
	/// <summary>
	/// Class which parses command line parameters and returns them as a CommandLineArgs object.
	/// </summary>
	public class CommandLineParser
	{
		#region Methods
		/// <summary>
		/// Parses the comand line arguments supplied and returns them as a filled in CommandLineArgs instance.
		/// </summary>
		/// <remarks>If the project file and clearDestinationFolders switch are the only arguments, the project's settings will be used to
		/// generate. Otherwise a new CycleTask will be created and added to the task list in the project
		/// for each found switch supported by HandleModelArguments. If no project file is specified or the required arguments are not present,
		/// null is returned.</remarks>
		public SD.GalbeRa.Tools.CommandLineGenerator.CommandLineArgs Parse(string[] args)
		{
			// The format is picked from the shape of the input. A leading dash selects the switch
			// format. Otherwise the count decides: 2 or 3 arguments is project file only, 8 or 9
			// is the positional format. Any other count returns null.
			if(args.Length < 1)
			{
				return null;
			}
			if(args[0].ToLowerInvariant().StartsWith("-"))
			{
				return this.ParseMultiModelFormat(args);
			}
			if((args.Length == 2) || (args.Length == 3))
			{
				return this.ParseProjectFileFormat(args);
			}
			if((args.Length == 8) || (args.Length == 9))
			{
				return this.ParseOldEntityModelFormat(args);
			}
			return null;
		}


		private CommandLineArgs ParseOldEntityModelFormat(string[] args)
		{
			// Checked again so this method is correct even when called directly, not only through
			// Parse.
			if(args.Length < 8 || args.Length > 9)
			{
				return null;
			}
			var clArgs = new CommandLineArgs();
			var cycleTaskArgs = new CycleTaskCommandArgs();
			// the first argument isn't processed because it contains the project file name.
			// the root namespace is the second one.
			cycleTaskArgs.RootNamespace = args[1];
			cycleTaskArgs.LanguageName = args[2];
			cycleTaskArgs.PlatformName = args[3];
			cycleTaskArgs.TemplateGroupName = args[4];
			cycleTaskArgs.PresetName = args[5];
			cycleTaskArgs.DestinationFolder = args[6];
			clArgs.ProjectFile = args[0];
			// Only the exact string "1" turns on clearing. "true" or "yes" leave it off.
			clArgs.ClearDestinationFolders = (args[7] == "1");
			clArgs.CycleTaskArgs.Add(cycleTaskArgs);
			if(args.Length == 9)
			{
				clArgs.LogFile = args[8];
			}
			return clArgs;
		}


		private CommandLineArgs ParseProjectFileFormat(string[] args)
		{
			if(args.Length < 2 || args.Length > 3)
			{
				return null;
			}
			var clArgs = new CommandLineArgs();
			// we don't have to process the cycle task args because we simply use the stored ones.
			clArgs.ProjectFile = args[0];
			// As in the positional format, only "1" turns on folder clearing.
			clArgs.ClearDestinationFolders = (args[1] == "1");
			clArgs.UseProjectTasksWithoutAdjustments = true;
			if(args.Length == 3)
			{
				clArgs.LogFile = args[2];
			}
			return clArgs;
		}


		/// <summary>
		/// Switches can come in any order and repeat. Each switch that takes a value reads the next
		/// argument, so an index moves by 1 or 2 per switch.
		/// </summary>
		private CommandLineArgs ParseMultiModelFormat(string[] args)
		{
			// minimum number of arguments: 4 (-p a.galberajx -m -c)
			if(args.Length < 4)
			{
				return null;
			}
			// first argument must contain project, otherwise exit
			if(!args[0].StartsWith("-"))
			{
				return null;
			}
			var toReturn = new CommandLineArgs();
			// ok parse the project file now
			int index = 0;
			try
			{
				while(index < args.Length)
				{
					var desiredCommand = this.DetermineCommand(args, index);
					// The index now points past the switch. The value-reading cases below read at
					// this index and then step past the value too.
					index++;
					switch(desiredCommand)
					{
						case CommandType.Unknown:
							// index - 1 is the switch just read. A space-split value not wrapped
							// in quotes usually ends up here as an unknown command.
							throw new System.ArgumentException(string.Format("Unknown command specified: '{0}'. Did you forget to enclose a space delimited string with quotes?", args[index - 1]));
						case CommandType.ClearFolders:
							toReturn.ClearDestinationFolders = true;
							break;
						case CommandType.StartedFromDesigner:
							toReturn.StartedFromDesigner = true;
							// read next one as the project file name, which is the original project (&from designer a temp project)
							toReturn.OriginalProjectFile = this.ReadArgumentOnIndex(args, index, "OriginalProjectFile");
							index++; // as we've processed it, we skip it.
							break;
						case CommandType.LogFile:
							toReturn.LogFile = this.ReadArgumentOnIndex(args, index, "LogFile");
							index++;	// as we've processed it, we skip it.
							break;
						case CommandType.ModelArguments:
							this.HandleModelArguments(toReturn, args, index);
							index++;	// as we've processed it, we skip it.
							break;
						case CommandType.AdditionalTaskArguments:
							this.HandleModelArguments(toReturn, args, index, true);
							index++;	// as we've processed it, we skip it.
							break;
						case CommandType.ProjectFile:
							// read next one as the project file name.
							toReturn.ProjectFile = this.ReadArgumentOnIndex(args, index, "ProjectFile");
							index++;	// as we've proecssed it, we skip it.
							break;
					}
				}
			}
			catch(ArgumentException ex)
			{
				// Any argument error discards everything parsed so far. The caller gets null, the
				// same as for an unusable command line.
				toReturn = null;
				Console.WriteLine("Error in arguments: {0}", ex.Message);
			}
			return toReturn;
		}
		
		/// <summary>
		/// Throws ArgumentException when the switch was the last argument, so the catch in
		/// ParseMultiModelFormat reports the missing value.
		/// </summary>
		private string ReadArgumentOnIndex(string[] args, int index, string argumentName)
		{
			if(index < 0 || index >= args.Length)
			{
				throw new System.ArgumentException(string.Format("Argument '{0}' expected at index '{1}' in command line", argumentName, index));
			}
			return args[index];
		}
		
		
		/// <summary>
		/// The value has the form "name=value;name=value", for example "m=Main;l=C#;d=out". Empty
		/// segments, such as the one after a trailing ';', are skipped. Unknown names are ignored
		/// silently.
		/// </summary>
		private void HandleModelArguments(CommandLineArgs toUpdate, string[] args, int index, bool forAdditionalTask = false)
		{
			string modelArgs = this.ReadArgumentOnIndex(args, index, "ModelArguments");
			// the modelArgs contains all command line arguments. Parse them into a parameter set / name pair.
			string[] parts = modelArgs.Split(';');
			// the 'global' properties are parsed first.
			CycleTaskCommandArgs cycleArgs = new CycleTaskCommandArgs {IsAdditionalTask = forAdditionalTask};
			foreach(string parameterValue in parts)
			{
				if(string.IsNullOrWhiteSpace(parameterValue))
				{
					continue;
				}
				
				// A value that contains '=' itself splits into more than two parts and is
				// rejected, so values cannot contain '='.
				string[] nameValue = parameterValue.Split('=');
				if(nameValue.Length != 2)
				{
					throw new System.ArgumentException(string.Format("Model arguments has to contain only name=value pairs separated by ; characters: '{0}' is wrongly formatted", parameterValue));
				}
				// Names are case-insensitive and each has a long and a short form. When a name
				// repeats, the last value wins.
				switch(nameValue[0].ToLowerInvariant())
				{
					case "rootnamespace":
					case "r":
						cycleArgs.RootNamespace = nameValue[1];
						break;
					case "language":
					case "l":
						cycleArgs.LanguageName = nameValue[1];
						break;
					case "platform":
					case "pf":
						cycleArgs.PlatformName = nameValue[1];
						break;
					case "templategroup":
					case "t":
						cycleArgs.TemplateGroupName = nameValue[1];
						break;
					case "preset":
					case "pr":
						cycleArgs.PresetName = nameValue[1];
						break;
					case "destinationfolder":
					case "d":
						cycleArgs.DestinationFolder = nameValue[1];
						break;
					case "modelname":
					case "m":
						cycleArgs.ModelName = nameValue[1];
						break;
					case "a":
					case "adhoctemplates":
						cycleArgs.AdHocTemplateSets = this.ParseAdHocTemplateSets(nameValue[1]);
						break;
				}
			}
			// For normal tasks, a later -m with the same ModelName replaces the earlier one. Tasks
			// from -a are always added, so several can exist for the same model.
			if(!forAdditionalTask)
			{
				// remove previous entry for this model; the last one is the one we work with
				CycleTaskCommandArgs argsToRemove = toUpdate.CycleTaskArgs.FirstOrDefault(t => (t.ModelName == cycleArgs.ModelName && !t.IsAdditionalTask));
				if(argsToRemove!=null)
				{
					toUpdate.CycleTaskArgs.Remove(argsToRemove);
				}
			}
			// The new entry goes to the end of the list, so after a replacement that model's task
			// moves behind the others.
			toUpdate.CycleTaskArgs.Add(cycleArgs);
		}

		
		/// <summary>
		/// Parses an adhoc template sets string we got from the command line to a list of strings.
		/// </summary>
		/// <remarks>The commandline is destroyed with this argument so we have to split treat the string as one arg ourselfs</remarks>
		private List<string> ParseAdHocTemplateSets(string adhocTemplateSets)
		{
			if(string.IsNullOrWhiteSpace(adhocTemplateSets))
			{
				return null;
			}
			var entries = adhocTemplateSets.Split(',');
			return entries.ToList();
		}

		
		private CommandType DetermineCommand(string[] args, int index)
		{
			if(index < 0 || index > args.Length)
			{
				return CommandType.Unknown;
			}
			// Switches are case-insensitive: "-P" is the same as "-p".
			string arg = args[index].ToLowerInvariant();
			if(!arg.StartsWith("-") || arg.Length < 2)
			{
				return CommandType.Unknown;
			}
			// Only the character after the dash is matched, so "--p" or "-proj" are reported as
			// unknown.
			arg = arg.Substring(1);
			switch(arg)
			{
				case "p":
					return CommandType.ProjectFile;
				case "m":
					return CommandType.ModelArguments;
				case "c":
					return CommandType.ClearFolders;
				case "l":
					return CommandType.LogFile;
				case "d":
					return CommandType.StartedFromDesigner;
				case "a":
					return CommandType.AdditionalTaskArguments;
			}
			return CommandType.Unknown;
		}
		#endregion

		#region Helper classes
		/// <summary>
		/// Unknown makes ParseMultiModelFormat throw, which ends parsing with a null result.
		/// </summary>
		private enum CommandType
		{
			Unknown,
			ProjectFile,
			ModelArguments,
			LogFile,
			ClearFolders,
			StartedFromDesigner,
			AdditionalTaskArguments
		}
		#endregion
	}
}
