using System;
using System.Collections.Generic;
using System.Linq;
using ActiproSoftware.SyntaxEditor;
using SD.GalbeRa.ApplicationCore;
using SD.GalbeRa.ApplicationCore.EntityModel;
using SD.GalbeRa.ApplicationCore.EntityModel.ModelViews;
using SD.GalbeRa.ApplicationCore.ProjectClasses;
using BRINENOR.Tools.Algorithmia.GeneralDataStructures;
using BRINENOR.Tools.Algorithmia.UtilityClasses;
using BRINENOR.Tools.BCLExtensions.SystemRelated;

namespace SD.GalbeRa.Gui.Classes.QuickModel
{
	/// <summary>
	/// Parser and executor of the quick model language (QML). Each line of input is one statement, executed on the current project; the
	/// entities touched are added to the model view passed in. Names are 'Name', 'group:Name' or ':Name' (empty group); a name without
	/// group is in the group of the active scope. The statements:
	/// <list type="bullet">
	/// <item>Name : creates the entity if it doesn't exist yet and makes it the active scope.</item>
	/// <item>Name1 1n|11|m1 Name2 : creates a relationship of the type specified between the two entities (created if they don't exist yet),
	/// seen from Name1, e.g. 'Customer 1n Order'. The 1 side has to have identifying fields; the foreign key fields are created.</item>
	/// <item>SubName te|teh SuperName : makes SubName a subtype of SuperName, in a target-per-entity (te) or target-per-entity-hierarchy
	/// (teh) hierarchy.</item>
	/// <item>-fieldName type [(length)] or [(precision, scale)] [null] [pk] : adds a field to the entity or value type in scope. The type is a type
	/// shortcut or the name of a value type. null makes the field optional, pk makes it an identifying field.</item>
	/// <item>/scope [group][:Name] : sets the active scope. /vt Name : creates a value type and makes it the active scope.
	/// /layout : lays out the diagram again. /center : centers the diagram.</item>
	/// </list>
	/// </summary>
	internal class QuickModelParser
	{
		#region Events
		/// <summary>
		/// Raised when the active scope has changed.
		/// </summary>
		public event EventHandler ActiveScopeUpdated;
		/// <summary>
		/// Raised when the layout of the diagram has to be reset.
		/// </summary>
		public event EventHandler GraphLayoutResetRequested;
		/// <summary>
		/// Raised when the view of the diagram has to be centered.
		/// </summary>
		public event EventHandler CenterViewOfGraphRequested;
		#endregion

		#region Class Member Declarations
		private readonly Action<string> _logErrorFunc;
		private readonly Action<string> _logLineFunc;
		private readonly ModelView _modelView;
		private readonly Func<TextRange, string> _tokenTextRetrieverFunc;
		#endregion


		/// <summary>
		/// CTor
		/// </summary>
		/// <param name="logErrorFunc">The function to log an error with.</param>
		/// <param name="logLineFunc">The function to log a line with.</param>
		/// <param name="modelView">The model view to add the entities to which are created or used.</param>
		/// <param name="tokenTextRetrieverFunc">The function which returns the text of a range of the input.</param>
		internal QuickModelParser(Action<string> logErrorFunc, Action<string> logLineFunc, ModelView modelView, Func<TextRange, string> tokenTextRetrieverFunc)
		{
			ArgumentVerifier.CantBeNull(logErrorFunc, "logErrorFunc");
			ArgumentVerifier.CantBeNull(logLineFunc, "logLineFunc");
			ArgumentVerifier.CantBeNull(modelView, "modelView");
			ArgumentVerifier.CantBeNull(tokenTextRetrieverFunc, "tokenTextRetrieverFunc");
			_logErrorFunc = logErrorFunc;
			_logLineFunc = logLineFunc;
			_modelView = modelView;
			_tokenTextRetrieverFunc = tokenTextRetrieverFunc;
			this.ActiveScope = new QuickModelScope(string.Empty, null);
		}


		/// <summary>
		/// Parses the tokens specified and executes the statements they form, one per line.
		/// </summary>
		/// <param name="tokens">The tokens of the input.</param>
		internal void ParseAndExecuteInput(IEnumerable<Token> tokens)
		{
			var line = new List<Pair<QuickModelTokenName, string>>();
			int parenthesisDepth = 0;
			foreach(var token in tokens)
			{
				if(token.IsDocumentEnd)
				{
					break;
				}
				string text = _tokenTextRetrieverFunc(token.TextRange);
				var tokenName = ClassifyToken(token, text, parenthesisDepth > 0);
				switch(tokenName)
				{
					case QuickModelTokenName.LineTerminatorToken:
						ExecuteLine(line);
						line.Clear();
						parenthesisDepth = 0;
						continue;
					case QuickModelTokenName.WhitespaceToken:
						continue;
					case QuickModelTokenName.OpenParenthesisToken:
						parenthesisDepth++;
						break;
					case QuickModelTokenName.CloseParenthesisToken:
						parenthesisDepth--;
						break;
				}
				if((tokenName == QuickModelTokenName.IdentifierToken) && (line.Count > 0) && (line[line.Count - 1].Value1 == QuickModelTokenName.Unknown) &&
				   (line[line.Count - 1].Value2 == "/"))
				{
					// '/' followed by a word is a command.
					line[line.Count - 1] = new Pair<QuickModelTokenName, string>(QuickModelTokenName.CommandToken, text);
					continue;
				}
				line.Add(new Pair<QuickModelTokenName, string>(tokenName, text));
			}
			ExecuteLine(line);
		}


		/// <summary>
		/// Classifies the token specified.
		/// </summary>
		private static QuickModelTokenName ClassifyToken(Token token, string text, bool inParentheses)
		{
			switch(token.Key)
			{
				case "LineTerminator":
					return QuickModelTokenName.LineTerminatorToken;
				case "Whitespace":
					return QuickModelTokenName.WhitespaceToken;
				case "Word":
					break;
				default:
					switch(text)
					{
						case "-":
							return QuickModelTokenName.DashToken;
						case ":":
							return QuickModelTokenName.NameSeparatorToken;
						case "(":
							return QuickModelTokenName.OpenParenthesisToken;
						case ")":
							return QuickModelTokenName.CloseParenthesisToken;
						case ",":
							return QuickModelTokenName.WhitespaceToken;
					}
					return QuickModelTokenName.Unknown;
			}
			// a word.
			if(!inParentheses)
			{
				switch(text.ToLowerInvariant())
				{
					case "1n":
					case "11":
					case "m1":
						return QuickModelTokenName.RelationshipTypeToken;
					case "te":
					case "teh":
						return QuickModelTokenName.InheritanceTypeToken;
					case "null":
						return QuickModelTokenName.NullToken;
					case "pk":
						return QuickModelTokenName.PkToken;
				}
			}
			if(text.All(char.IsDigit))
			{
				return QuickModelTokenName.IntegerNumberToken;
			}
			// a word right after a '/' becomes a command in ParseAndExecuteInput.
			return char.IsDigit(text[0]) ? QuickModelTokenName.Unknown : QuickModelTokenName.IdentifierToken;
		}


		/// <summary>
		/// Executes the statement formed by the tokens of one line.
		/// </summary>
		private void ExecuteLine(List<Pair<QuickModelTokenName, string>> tokens)
		{
			if(tokens.Count <= 0)
			{
				return;
			}
			var project = GuiStateSingleton.GetInstance().CurrentProject;
			if(project == null)
			{
				_logErrorFunc("No project loaded.");
				return;
			}
			if(tokens.Any(t => t.Value1 == QuickModelTokenName.Unknown))
			{
				_logErrorFunc(string.Format("Unexpected character '{0}'.", tokens.First(t => t.Value1 == QuickModelTokenName.Unknown).Value2));
				return;
			}
			switch(tokens[0].Value1)
			{
				case QuickModelTokenName.CommandToken:
					ExecuteCommand(project, tokens);
					break;
				case QuickModelTokenName.DashToken:
					ExecuteFieldDefinition(project, tokens);
					break;
				case QuickModelTokenName.IdentifierToken:
				case QuickModelTokenName.NameSeparatorToken:
					ExecuteElementStatement(project, tokens);
					break;
				default:
					_logErrorFunc(string.Format("A statement can't start with '{0}'.", tokens[0].Value2));
					break;
			}
		}


		/// <summary>
		/// Executes a command: /scope, /vt, /layout or /center
		/// </summary>
		private void ExecuteCommand(Project project, List<Pair<QuickModelTokenName, string>> tokens)
		{
			int index = 1;
			switch(tokens[0].Value2.ToLowerInvariant())
			{
				case "scope":
					string groupName = this.ActiveScope.GroupName;
					string elementName = null;
					if(index < tokens.Count)
					{
						if(!TryReadName(tokens, ref index, out groupName, out elementName, true))
						{
							return;
						}
					}
					else
					{
						groupName = string.Empty;
					}
					if((elementName != null) && (project.FindEntityBaseElement(groupName, elementName) == null))
					{
						_logErrorFunc(string.Format("There's no entity or value type '{0}:{1}'.", groupName, elementName));
						return;
					}
					SetActiveScope(groupName, elementName);
					break;
				case "vt":
					string vtGroupName;
					string vtName;
					if(!TryReadName(tokens, ref index, out vtGroupName, out vtName, false) || !CheckEndOfStatement(tokens, index))
					{
						return;
					}
					var valueType = project.FindEntityBaseElement(vtGroupName, vtName) as ValueTypeDefinition;
					if(valueType == null)
					{
						if(!ValidateNewName(project, vtGroupName, vtName))
						{
							return;
						}
						valueType = project.AddNewValueType(vtGroupName, vtName);
						if(valueType == null)
						{
							_logErrorFunc(string.Format("Value type '{0}' couldn't be created.", vtName));
							return;
						}
						_logLineFunc(string.Format("Value type '{0}' created.", valueType.FullName));
					}
					SetActiveScope(valueType.GroupName, valueType.Name);
					break;
				case "layout":
					this.GraphLayoutResetRequested.RaiseEvent(this);
					break;
				case "center":
					this.CenterViewOfGraphRequested.RaiseEvent(this);
					break;
				default:
					_logErrorFunc(string.Format("Unknown command '{0}'. Known commands are /scope, /vt, /layout and /center.", tokens[0].Value2));
					break;
			}
		}


		/// <summary>
		/// Executes a statement which starts with a name: an entity, a relationship or an inheritance statement.
		/// </summary>
		private void ExecuteElementStatement(Project project, List<Pair<QuickModelTokenName, string>> tokens)
		{
			int index = 0;
			string groupName;
			string name;
			if(!TryReadName(tokens, ref index, out groupName, out name, false))
			{
				return;
			}
			if(index >= tokens.Count)
			{
				var entity = GetOrCreateEntity(project, groupName, name);
				if(entity != null)
				{
					SetActiveScope(entity.GroupName, entity.Name);
				}
				return;
			}
			var operatorToken = tokens[index];
			index++;
			string otherGroupName;
			string otherName;
			if(((operatorToken.Value1 != QuickModelTokenName.RelationshipTypeToken) && (operatorToken.Value1 != QuickModelTokenName.InheritanceTypeToken)) ||
			   !TryReadName(tokens, ref index, out otherGroupName, out otherName, false) || !CheckEndOfStatement(tokens, index))
			{
				if((operatorToken.Value1 != QuickModelTokenName.RelationshipTypeToken) && (operatorToken.Value1 != QuickModelTokenName.InheritanceTypeToken))
				{
					_logErrorFunc(string.Format("Expected 1n, 11, m1, te or teh after '{0}', found '{1}'.", name, operatorToken.Value2));
				}
				return;
			}
			var first = GetOrCreateEntity(project, groupName, name);
			var second = GetOrCreateEntity(project, otherGroupName, otherName);
			if((first == null) || (second == null))
			{
				return;
			}
			if(operatorToken.Value1 == QuickModelTokenName.InheritanceTypeToken)
			{
				var hierarchyType = (operatorToken.Value2.ToLowerInvariant() == "te") ? InheritanceHierarchyType.TargetPerEntity : InheritanceHierarchyType.TargetPerEntityHierarchy;
				project.SetSuperTypeForEntity(first, second, hierarchyType);
				_logLineFunc(string.Format("'{0}' is now a subtype of '{1}'.", first.FullName, second.FullName));
				return;
			}
			CreateRelationship(project, first, second, operatorToken.Value2.ToLowerInvariant());
		}


		/// <summary>
		/// Creates the relationship between the two entities, seen from the first one.
		/// </summary>
		private void CreateRelationship(Project project, EntityDefinition first, EntityDefinition second, string relationshipTypeText)
		{
			EntityRelationshipType relationshipType;
			EntityDefinition pkSide;
			EntityDefinition fkSide;
			switch(relationshipTypeText)
			{
				case "1n":
					relationshipType = EntityRelationshipType.OneToMany;
					pkSide = first;
					fkSide = second;
					break;
				case "m1":
					relationshipType = EntityRelationshipType.ManyToOne;
					pkSide = second;
					fkSide = first;
					break;
				default:
					relationshipType = EntityRelationshipType.OneToOne;
					pkSide = second;
					fkSide = first;
					break;
			}
			var pkFields = pkSide.IdentifyingFields.OfType<FieldElement>().ToList();
			if(pkFields.Count <= 0)
			{
				_logErrorFunc(string.Format("Entity '{0}' has no identifying fields, so it can't be the 1 side of a relationship.", pkSide.FullName));
				return;
			}
			var relationship = new NormalRelationshipEdge(first, second, relationshipType, true);
			string fkSideNavigator = (fkSide == first) ? relationship.StartEntityNavigator : relationship.EndEntityNavigator;
			var pkFkPairs = pkFields.Select(pk => new Pair<string, FieldElement>(pk.Name, fkSide.CreateAndAddFkFieldFromPkField(pk, fkSideNavigator, project.Properties)))
									.ToList();
			relationship.UpdateFieldRelationships(pkFkPairs);
			project.AddRelationship(relationship);
			_logLineFunc(string.Format("Relationship {0} created.", relationship));
		}


		/// <summary>
		/// Executes a field definition on the element in scope.
		/// </summary>
		private void ExecuteFieldDefinition(Project project, List<Pair<QuickModelTokenName, string>> tokens)
		{
			if(this.ActiveScope.ElementName == null)
			{
				_logErrorFunc("Fields can only be defined when an entity or value type is in scope.");
				return;
			}
			var element = project.FindEntityBaseElement(this.ActiveScope.GroupName, this.ActiveScope.ElementName);
			if(element == null)
			{
				_logErrorFunc(string.Format("The element in scope, '{0}', doesn't exist anymore.", this.ActiveScope.ElementName));
				return;
			}
			int index = 1;
			if((index >= tokens.Count) || (tokens[index].Value1 != QuickModelTokenName.IdentifierToken))
			{
				_logErrorFunc("Expected a field name after '-'.");
				return;
			}
			string fieldName = tokens[index].Value2;
			index++;
			if(element.Fields.Any(f => f.Name == fieldName))
			{
				_logErrorFunc(string.Format("'{0}' already has a field '{1}'.", element.FullName, fieldName));
				return;
			}
			string typeGroupName;
			string typeName;
			if(!TryReadName(tokens, ref index, out typeGroupName, out typeName, false))
			{
				return;
			}
			bool typeHasGroup = tokens.Skip(2).Take(index - 2).Any(t => t.Value1 == QuickModelTokenName.NameSeparatorToken);
			IFieldType fieldType = null;
			var typeShortcut = typeHasGroup ? null : project.TypeShortcuts.FirstOrDefault(t => t.Shortcut == typeName);
			if(typeShortcut == null)
			{
				fieldType = project.ValueTypes.FirstOrDefault(v => (v.Name == typeName) && (!typeHasGroup || (v.GroupName == typeGroupName)));
			}
			else
			{
				fieldType = typeShortcut;
			}
			if(fieldType == null)
			{
				_logErrorFunc(string.Format("'{0}' is neither a type shortcut nor a value type.", typeName));
				return;
			}
			var lengthValues = new List<int>();
			if((index < tokens.Count) && (tokens[index].Value1 == QuickModelTokenName.OpenParenthesisToken))
			{
				index++;
				while((index < tokens.Count) && (tokens[index].Value1 == QuickModelTokenName.IntegerNumberToken))
				{
					lengthValues.Add(int.Parse(tokens[index].Value2));
					index++;
				}
				if((index >= tokens.Count) || (tokens[index].Value1 != QuickModelTokenName.CloseParenthesisToken) || (lengthValues.Count <= 0) || (lengthValues.Count > 2))
				{
					_logErrorFunc("Expected (length) or (precision, scale) after the type.");
					return;
				}
				index++;
			}
			bool isOptional = false;
			bool isIdentifying = false;
			for(; index < tokens.Count; index++)
			{
				switch(tokens[index].Value1)
				{
					case QuickModelTokenName.NullToken:
						isOptional = true;
						break;
					case QuickModelTokenName.PkToken:
						isIdentifying = true;
						break;
					default:
						_logErrorFunc(string.Format("Expected null or pk, found '{0}'.", tokens[index].Value2));
						return;
				}
			}
			var field = (FieldElement)element.Fields.AddNew();
			field.Name = fieldName;
			field.FieldType = fieldType;
			if(typeShortcut != null)
			{
				field.MaxLength = typeShortcut.DefaultLength;
				field.Precision = typeShortcut.DefaultPrecision;
				field.Scale = typeShortcut.DefaultScale;
			}
			if(lengthValues.Count == 1)
			{
				if(field.MaxLength > 0)
				{
					field.MaxLength = lengthValues[0];
				}
				else
				{
					field.Precision = lengthValues[0];
				}
			}
			else if(lengthValues.Count == 2)
			{
				field.Precision = lengthValues[0];
				field.Scale = lengthValues[1];
			}
			field.IsOptional = isOptional;
			field.IsPartOfIdentifyingFields = isIdentifying;
			_logLineFunc(string.Format("Field '{0}.{1}' added.", element.FullName, fieldName));
		}


		/// <summary>
		/// Returns the entity with the name specified, creating it first if it doesn't exist yet, and adds it to the model view.
		/// </summary>
		private EntityDefinition GetOrCreateEntity(Project project, string groupName, string name)
		{
			var existing = project.FindEntityBaseElement(groupName, name);
			var entity = existing as EntityDefinition;
			if((existing != null) && (entity == null))
			{
				_logErrorFunc(string.Format("'{0}' is a value type, not an entity.", existing.FullName));
				return null;
			}
			if(entity == null)
			{
				if(!ValidateNewName(project, groupName, name))
				{
					return null;
				}
				entity = project.AddNewEntity(groupName, name);
				if(entity == null)
				{
					_logErrorFunc(string.Format("Entity '{0}' couldn't be created.", name));
					return null;
				}
				_logLineFunc(string.Format("Entity '{0}' created.", entity.FullName));
			}
			_modelView.AddEntities(new[] { entity });
			return entity;
		}


		/// <summary>
		/// Validates the name of a new element.
		/// </summary>
		private bool ValidateNewName(Project project, string groupName, string name)
		{
			string errorText;
			string correctName;
			if(!project.ValidateNewEntityModelElementName(name, groupName, out errorText, out correctName))
			{
				_logErrorFunc(errorText);
				return false;
			}
			return true;
		}


		/// <summary>
		/// Reads a name: Name, group:Name or :Name. A name without group is in the group of the active scope. If groupOnlyAllowed is true, 
		/// a single identifier is the name of a group.
		/// </summary>
		private bool TryReadName(List<Pair<QuickModelTokenName, string>> tokens, ref int index, out string groupName, out string name, bool groupOnlyAllowed)
		{
			groupName = this.ActiveScope.GroupName;
			name = null;
			string first = null;
			if((index < tokens.Count) && (tokens[index].Value1 == QuickModelTokenName.IdentifierToken))
			{
				first = tokens[index].Value2;
				index++;
			}
			if((index < tokens.Count) && (tokens[index].Value1 == QuickModelTokenName.NameSeparatorToken))
			{
				index++;
				if((index >= tokens.Count) || (tokens[index].Value1 != QuickModelTokenName.IdentifierToken))
				{
					_logErrorFunc("Expected a name after ':'.");
					return false;
				}
				groupName = first ?? string.Empty;
				name = tokens[index].Value2;
				index++;
				return true;
			}
			if(first == null)
			{
				_logErrorFunc("Expected a name.");
				return false;
			}
			if(groupOnlyAllowed)
			{
				groupName = first;
			}
			else
			{
				name = first;
			}
			return true;
		}


		/// <summary>
		/// Checks whether the statement ends at the index specified, and logs an error if not.
		/// </summary>
		private bool CheckEndOfStatement(List<Pair<QuickModelTokenName, string>> tokens, int index)
		{
			if(index < tokens.Count)
			{
				_logErrorFunc(string.Format("Unexpected '{0}' at the end of the statement.", tokens[index].Value2));
				return false;
			}
			return true;
		}


		/// <summary>
		/// Sets the active scope and raises ActiveScopeUpdated.
		/// </summary>
		private void SetActiveScope(string groupName, string elementName)
		{
			this.ActiveScope = new QuickModelScope(groupName, elementName);
			this.ActiveScopeUpdated.RaiseEvent(this);
		}


		/// <summary>
		/// Gets the active scope.
		/// </summary>
		internal QuickModelScope ActiveScope { get; private set; }
	}
}
