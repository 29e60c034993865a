// A stand-in for XNA 3.1's content pipeline: assets are read from plain files in the program's
// folder instead of compiled .xnb files.
namespace Microsoft.Xna.Framework.Content {

	using System;
	using System.IO;
	using System.Text;
	using System.Text.RegularExpressions;

	using Microsoft.Xna.Framework.Graphics;

	public class ContentLoadException : Exception {
		public ContentLoadException(string message) : base(message) {
		}
	}

	public class ContentManager {
		public string RootDirectory { get; set; }

		/// <summary>
		/// Loads the file named assetName, with any extension, under RootDirectory in the
		/// program's folder; a backslash in the name is a folder separator.
		/// </summary>
		public T Load<T>(string assetName) {
			string path = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, RootDirectory ?? "", assetName.Replace('\\', Path.DirectorySeparatorChar));
			string folder = Path.GetDirectoryName(path);
			string[] files = Directory.Exists(folder) ? Directory.GetFiles(folder, Path.GetFileName(path) + ".*") : new string[0];
			if (files.Length == 0) {
				throw new ContentLoadException("File not found: " + path);
			}

			object asset;
			if (typeof(T) == typeof(Effect)) {
				asset = ReadEffect(File.ReadAllText(files[0]));
			} else if (typeof(T) == typeof(Model)) {
				asset = ReadModel(File.ReadAllLines(files[0]));
			} else {
				asset = Activator.CreateInstance(typeof(T), true);
			}
			return (T)asset;
		}

		/// <summary>
		/// Keeps the techniques with their passes and the top-level parameters, such as
		/// "float4x4 xWorld;" or "sampler TextureSampler = sampler_state { ... };".
		/// </summary>
		private static Effect ReadEffect(string text) {
			Effect effect = new Effect();
			text = Regex.Replace(text, @"//[^\n]*|/\*.*?\*/", "", RegexOptions.Singleline);

			// The top level, with each block's contents left out.
			StringBuilder topLevel = new StringBuilder();
			int depth = 0;
			int blockStart = 0;
			foreach (Match brace in Regex.Matches(text, @"[{}]")) {
				if (brace.Value == "{" && depth++ == 0) {
					topLevel.Append(text, blockStart, brace.Index - blockStart);
					blockStart = brace.Index + 1;
				} else if (brace.Value == "}" && --depth == 0) {
					Match technique = Regex.Match(topLevel.ToString(), @"\btechnique\s+(\w+)\s*$");
					if (technique.Success) {
						EffectTechnique passes = new EffectTechnique();
						foreach (Match pass in Regex.Matches(text.Substring(blockStart, brace.Index - blockStart), @"\bpass\s+\w+")) {
							passes.Passes.Add(new EffectPass());
						}
						effect.Techniques[technique.Groups[1].Value] = passes;
					}
					topLevel.Append("{}");
					blockStart = brace.Index + 1;
				}
			}
			topLevel.Append(text, blockStart, text.Length - blockStart);

			foreach (Match parameter in Regex.Matches(topLevel.ToString(), @"(?<=^|[;}])\s*(?:uniform\s+|shared\s+)?\w+\s+(\w+)\s*(?::\s*\w+\s*)?(?:=[^;{}]*(?:\{\}\s*)?)?;")) {
				effect.Parameters[parameter.Groups[1].Value] = new EffectParameter();
			}
			return effect;
		}

		/// <summary>
		/// Each "o NAME" line of a Wavefront .obj file is a mesh.
		/// </summary>
		private static Model ReadModel(string[] lines) {
			Model model = new Model();
			foreach (string line in lines) {
				if (line.StartsWith("o ")) {
					model.Meshes.Add(new ModelMesh(line.Substring(2).Trim(), model.Bones[0]));
				}
			}
			return model;
		}
	}
}
