#!/usr/bin/env bash
# Builds the launcher and the game stand-in into out/, then runs the launcher as a user does: with
# mono, from another folder, with a HOME of its own, whose .mono/registry holds Mono's HKCU.
cd "$(dirname "$0")/.." || exit 1
dotnet build src -o out -v q -nologo && dotnet build stubs/Azami -o out -v q -nologo || exit 1
t=$(mktemp -d) dir=$PWD/out passed=0 failed=0
check() { if "${@:2}"; then passed=$((passed + 1)); else failed=$((failed + 1)); echo "failed: $1"; fi; }
# Starts the launcher in folder $2 with HOME $1; under mono its output waits for the game's.
launch() { mkdir -p "$1"; (cd / && HOME=$1 mono "$2/AzamiLauncher.exe"); }
# Prints the value named $2 in the registry file $1.
value() { tr -d '\n' < "$1" | grep -o "name=\"$2\"type=\"string\">[^<]*" | cut -d '>' -f 2; }
# Passes when six class IDs, each under both views, hold the OCX in folder $2 and Apartment.
registered() {
    [ "$(for file in $(find "$1/.mono/registry" -path '*/clsid/*/inprocserver32/values.xml'); do
        [ "$(value "$file" "")|$(value "$file" ThreadingModel)" = "$2/COMDLG32.OCX|Apartment" ] && echo "${file/wow6432node\//}"
    done | sort | uniq -c | grep -c '^ *2 ')" = 6 ]
}

out=$(launch "$t/home" "$dir")
check "the game starts in the launcher's folder" [ "$(head -n 1 <<< "$out")" = "$dir" ]
check "twelve keys hold the OCX beside the launcher" registered "$t/home" "$dir"
check "InstallPath is the launcher's folder" [ "$(value "$t/home/.mono/registry/CurrentUser/software/vb and vba program settings/garvolio/azami/setting/values.xml" InstallPath)" = "$dir" ]
cp -r out "$t/moved"
launch "$t/home" "$t/moved" > /dev/null
check "a rerun from a moved folder overwrites the path" registered "$t/home" "$t/moved"
# A plain file where the registry's folder should be makes every write fail, even as root.
mkdir -p "$t/broken/.mono" && touch "$t/broken/.mono/registry"
out=$(launch "$t/broken" "$dir")
check "registry failures are swallowed and the game still starts" [ "$?|$(head -n 1 <<< "$out")" = "0|$dir" ]
echo "$passed passed, $failed failed"
[ "$failed" = 0 ]
