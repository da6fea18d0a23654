#!/bin/bash
# Runs PAlogin.exe under Mono against an options.xml written per case.
cd "$(dirname "$0")" && dotnet build src -v q -nologo || exit 1
dir=$(mktemp -d) && cp src/bin/Debug/net48/PAlogin.exe "$dir" || exit 1
pass=0 fail=0
check() { # name, login, User ID, expected stdout, expected stderr pattern
  printf '<OPTIONS><PersonalAnalytics><AgentID>dev-7</AgentID><User ID="%s"><Username>u</Username><Password>p</Password></User></PersonalAnalytics></OPTIONS>' "$3" > "$dir/options.xml"
  out=$(USER=$2 mono "$dir/PAlogin.exe" first second 2>"$dir/err")
  if [ "$out" = "$4" ] && [[ $(cat "$dir/err") == $5 ]] && [ $(wc -l < "$dir/err") -le 1 ]
  then pass=$((pass+1)); else fail=$((fail+1)); echo "FAIL $1: $out $(cat "$dir/err")"; fi
}
ok=$'#DeviceID: dev-7\nfirst\nsecond'
check "known user" alice alice "$ok" ""
check "apostrophe" "O'Neil" "o'neil" "$ok" ""
check "no entry" bob alice "" "Failed to read data file: System.NullReferenceException*"
echo "$pass passed, $fail failed"
[ $fail = 0 ]
