#!/usr/bin/env python3
"""Writes src/Resource.Designer.cs from src/Resources and the manifest through Debian's aapt
(packages aapt, android-framework-res), as the Xamarin build does. aapt wants lower-case file
names, so the files are copied under lower-case names and mapped back afterwards.
Usage: python3 scripts/resource_designer.py   (env FRAMEWORK_RES overrides the -I apk)"""
import os, re, shutil, subprocess, sys, tempfile

ROOT = os.path.dirname(os.path.dirname(os.path.abspath(__file__)))
SRC = os.path.join(ROOT, "src")
FRAMEWORK = os.environ.get("FRAMEWORK_RES", "/usr/share/android-framework-res/framework-res.apk")
NAMES = {"attr": "Attribute", "bool": "Boolean"}
SKIP = {"Boolean"}  # Resource.AttributeAndBoolean.Designer.cs declares it (not partial); values/bools.xml keeps its ids taken
NO_CTORS = {"Attribute", "Color", "Style"}  # Resource.AttributeAndBoolean/.Color/.Style.Designer.cs already give them ctors

def main():
    tmp = tempfile.mkdtemp()
    try:
        res, out, original = os.path.join(tmp, "res"), os.path.join(tmp, "out"), {}
        os.makedirs(out)
        for folder in sorted(os.listdir(os.path.join(SRC, "Resources"))):
            os.makedirs(os.path.join(res, folder))
            for f in sorted(os.listdir(os.path.join(SRC, "Resources", folder))):
                low = f.lower()
                key = (folder.split("-")[0], low.split(".")[0])
                if original.setdefault(key, f.split(".")[0]) != f.split(".")[0]:
                    sys.exit(f"two resources differ only in case: {f}")
                shutil.copyfile(os.path.join(SRC, "Resources", folder, f), os.path.join(res, folder, low))
        subprocess.run(["aapt", "package", "-m", "-J", out, "-M", os.path.join(SRC, "Properties", "AndroidManifest.xml"),
                        "-S", res, "-I", FRAMEWORK], check=True)
        java = [os.path.join(d, f) for d, _, fs in os.walk(out) for f in fs if f == "R.java"][0]
        classes, cls = {}, None
        for line in open(java, encoding="utf-8"):
            m = re.search(r"public static final class (\w+) \{", line)
            if m:
                cls = m.group(1)
                classes[cls] = []
            m = re.search(r"public static final int (\S+)=0x([0-9a-fA-F]+);", line)
            if m:
                classes[cls].append((original.get((cls, m.group(1)), m.group(1)), int(m.group(2), 16)))
    finally:
        shutil.rmtree(tmp)

    declared = open(os.path.join(SRC, "Resource.AttributeAndBoolean.Designer.cs"), encoding="utf-8").read()
    for name, value in classes.get("bool", []):  # must equal what Resource.AttributeAndBoolean already declares
        if f"public const int {name} = {value};" not in declared:
            sys.exit(f"bool {name} = 0x{value:x} differs from Resource.AttributeAndBoolean.Designer.cs")
    lines = ["#pragma warning disable 1591", "", "namespace LogoQuiz3DAndroid {",
             '\t[System.CodeDom.Compiler.GeneratedCodeAttribute("Xamarin.Android.Build.Tasks", "13.2.1.111")]',
             "\tpublic partial class Resource {", "\t\tstatic Resource() {",
             "\t\t\tglobal::Android.Runtime.ResourceIdManager.UpdateIdValues();", "\t\t}"]
    for cls, consts in sorted(((NAMES.get(c, c.capitalize()), v) for c, v in classes.items())):
        if cls in SKIP or (cls in NO_CTORS and not consts):
            continue
        lines += ["", f"\t\tpublic partial class {cls} {{", ""]
        for name, value in sorted(consts, key=lambda c: c[1]):
            lines += [f"\t\t\t// aapt resource value: 0x{value:x}", f"\t\t\tpublic const int {name} = {value};", ""]
        if cls not in NO_CTORS:
            lines += [f"\t\t\tstatic {cls}() {{ global::Android.Runtime.ResourceIdManager.UpdateIdValues(); }}",
                      "", f"\t\t\tprivate {cls}() {{ }}"]
        else:
            lines.pop()
        lines.append("\t\t}")
    lines += ["\t}", "}", "#pragma warning restore 1591", ""]
    with open(os.path.join(SRC, "Resource.Designer.cs"), "w", encoding="utf-8", newline="\n") as f:
        f.write("\n".join(lines))

main()
